using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace DCS_100.BasicClass
{
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the name of the property in the expression, e.g. () => Name.
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            string name = ((MemberExpression)property.Body).Member.Name;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
