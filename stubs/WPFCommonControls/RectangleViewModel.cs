// Stand-in for the outside library WPFCommonControls: a bindable rectangle.
using System.Windows;
using WPFCommonViewModel.ViewModel;

namespace WPFCommonControls.ViewModels
{
    public class RectangleViewModel : ViewModelBase
    {
        Rect _rect;

        public RectangleViewModel(Rect rect)
        {
            _rect = rect;
        }

        public Rect Rect
        {
            get => _rect;
            set => SetProperty(ref _rect, value);
        }
    }
}
