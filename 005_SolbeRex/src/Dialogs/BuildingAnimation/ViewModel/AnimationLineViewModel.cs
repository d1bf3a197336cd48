/*
 * The red line that marks the animation's current date over the period bars. Its left margin is
 * the current date's place between FirstDate and LastDate (both days counted) on a strip
 * TotalWidth wide; every change of these values moves it.
 */
using System;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class AnimationLineViewModel : BaseViewModel
    {
        private double _height;
        private double _totalWidth;
        private DateTime _firstDate;
        private DateTime _lastDate;
        private DateTime _currentDate;

        public double Height { get => _height; set { _height = value; RefreshLine(); } }
        public double TotalWidth { get => _totalWidth; set { _totalWidth = value; RefreshLine(); } }
        public DateTime FirstDate { get => _firstDate; set { _firstDate = value; RefreshLine(); } }
        public DateTime LastDate { get => _lastDate; set { _lastDate = value; RefreshLine(); } }
        public DateTime CurrentDate { get => _currentDate; set { _currentDate = value; RefreshLine(); } }
        public bool DateIsChanging { get; set; }

        public double LineX
        {
            get
            {
                double totalDays = (LastDate.Date - FirstDate.Date).TotalDays + 1;
                return totalDays <= 0 ? 0 : TotalWidth * ((CurrentDate - FirstDate.Date).TotalDays / totalDays);
            }
        }

        public Thickness Margin => new Thickness(LineX, 0, 0, 0);

        public void RefreshLine()
        {
            OnPropertyChanged(nameof(Height));
            OnPropertyChanged(nameof(TotalWidth));
            OnPropertyChanged(nameof(CurrentDate));
            OnPropertyChanged(nameof(LineX));
            OnPropertyChanged(nameof(Margin));
        }
    }
}
