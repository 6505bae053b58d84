/*
 * Event data that carries an integer value and an info string, along with a matching handler
 * delegate for events that pass it.
 */
using System;

namespace Exporter
{
    public class ValueEventArgs : EventArgs
    {
        int _value;
        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        string _info;
        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }


        public ValueEventArgs() : base()
        { }
    }

    public delegate void ValueChangedEventHandler(object sender, ValueEventArgs e);
}
