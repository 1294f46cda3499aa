/*
 * Holds a bindable command entry: the command and its parameter, a nested collection of child
 * entries of the same type, an icon with its icon type, and a busy flag. IsBusy raises
 * PropertyChanged through SetProperty, and only when its value actually changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class ModelCommand : core.ModelItem, INotifyPropertyChanged
    {
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public ObservableCollectionFast<ModelCommand> ItemsSource { get; set; } = new ObservableCollectionFast<ModelCommand>();

        public IconType IconType { get; set; } = IconType.FontAwesome;
        public ImageSource Icone { get; set; }

        private bool _isBusy = false;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));


        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one under the
        /// type's default equality. Otherwise it stores the value, runs onChanged before the change
        /// notification, and returns true.
        /// </summary>
        protected bool SetProperty<T>(
         ref T backingStore, T value,
         Action onChanged = null,
         [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

    }
}
