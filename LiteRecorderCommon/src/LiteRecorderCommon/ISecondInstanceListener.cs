using System.ServiceModel;

namespace LiteRecorderCommon
{
    /// <summary>
    /// This class is used by a second instance of the application to communicate with the
    /// primary instance of the application.  The second instance will attempt to call the
    /// <code>OnSecondInstanceActivated</code> method.  If the second instance fails it
    /// will be necessary to start up a new primary instance of the application.
    /// </summary>
    [ServiceContract]
    internal interface ISecondInstanceListener
    {
        /// <summary>
        /// Called across processes through WCF; a false result or a failed call means the second
        /// instance has to act as the primary itself.
        /// </summary>
        [OperationContract]
        bool OnSecondInstanceActivated(string[] args);
    }
}
