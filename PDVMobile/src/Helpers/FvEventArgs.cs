/*
 * Carries an untyped value, an error flag and a message with an event.
 */
using System;

namespace PDVMobile.Helpers
{
    public class FvEventArgs : EventArgs
    {
        public object valor { get; set; }

        public bool error { get; set; }

        public string mensagem { get; set; }
    }
}
