/*
 * Serializable settings holder of plain get/set properties: vibration and its duration, sound,
 * accelerometer, whether blocking starts automatically, and how a bounced call is ended. Field
 * initialisers supply the defaults for a fresh instance.
 */
using System;

namespace PocketCallBouncer
{
    [Serializable()]
    public class Configuration
    {        
        private bool _vibrate = false;
        /// <summary>
        /// Default 100; the unit is left to whatever consumes it.
        /// </summary>
        private int _vibrateTime = 100;
        private bool _soundOn = true;
        private bool _accelerometer = true;
        /// <summary>
        /// frmMain reads this on load and after each settings or number edit to decide whether to
        /// restart blocking.
        /// </summary>
        private bool _startBlocking = true;
        /// <summary>
        /// frmMain hangs up straight away when this is SendCall.VoiceMail and answers first for any
        /// other value.
        /// </summary>
        private SendCall _sendMessage;

        public bool Vibrate
        {
            get { return _vibrate; }
            set { _vibrate = value; }
        }

        public int VibrateTime
        {
            get { return _vibrateTime; }
            set { _vibrateTime = value; }
        }

        public bool SoundOn
        {
            get { return _soundOn; }
            set { _soundOn = value; }
        }

        public bool Accelerometer
        {
            get { return _accelerometer; }
            set { _accelerometer = value; }
        }

        public bool StartBlocking
        {
            get { return _startBlocking; }
            set { _startBlocking = value; }
        }

        public SendCall SendMessage
        {
            get { return _sendMessage; }
            set { _sendMessage = value; }
        }

    }
}
