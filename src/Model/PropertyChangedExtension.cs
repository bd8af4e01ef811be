/*
 * Gives any INotifyPropertyChanged class a compare, assign and notify helper. SetNotify stores a
 * changed value and then raises the event through NotifyPropertyChanged. Callers pass in their own
 * handler because an event can't be raised from outside its class.
 */
namespace NorleVia.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// http://codereview.stackexchange.com/questions/20573/raising-propertychanged
    /// caller information
    /// </summary>
    public static class PropertyChangedExtension
    {
        /// <summary>
        /// http://codereview.stackexchange.com/questions/22672/implementing-inotifypropertychanged
        /// general purpose 
        /// </summary>
        public static void NotifyPropertyChanged( this INotifyPropertyChanged sender, PropertyChangedEventHandler handler, [CallerMemberName] String propertyName = "" )
        {
            // With no subscribers the handler is null, so nothing is raised.
            if( handler != null )
            {
                handler( sender, new PropertyChangedEventArgs( propertyName ) );
            }
        }

        /// <summary>
        /// setter
        /// </summary>
        public static Boolean SetNotify<T>( this INotifyPropertyChanged sender, PropertyChangedEventHandler handler, ref T field, T value, [CallerMemberName] String propertyName = "" )
        {
            // Uses the type's default equality, so an equal value leaves the field untouched,
            // raises nothing and returns false.
            if( EqualityComparer<T>.Default.Equals( field, value ) ) return false;

            field = value;

            NotifyPropertyChanged( sender, handler, propertyName );

            return true;
        }
    }
}
