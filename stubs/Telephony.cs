// Stand-in for the OpenNETCF.Telephony library and the phone line, a device that no registry
// serves: only what the program calls. While a line is open, each line typed on standard input
// is an incoming call with that caller ID, raised on the stand-in's own thread as NewCall, then
// CallInfo. Each call that arrives, and each Answer and Hangup, is printed on standard output.
using System;
using System.Collections.Generic;
using System.Threading;

namespace OpenNETCF.Telephony
{
    public enum MediaMode
    {
        InteractiveVoice
    }

    [Flags]
    public enum CallPrivilege
    {
        Monitor = 1,
        Owner = 2
    }

    public enum CallInfoState
    {
        CallerID
    }

    public class CallInformation
    {
        private string _callerID;

        internal CallInformation(string callerID)
        {
            _callerID = callerID;
        }

        public string CallerID
        {
            get { return _callerID; }
        }
    }

    public class Call
    {
        public delegate void CallInfoHandler(Call call, CallInfoState infoState, CallInformation info);
        public event CallInfoHandler CallInfo;

        private string _callerID;

        internal Call(string callerID)
        {
            _callerID = callerID;
        }

        internal void RaiseCallInfo()
        {
            if (CallInfo != null)
            {
                CallInfo(this, CallInfoState.CallerID, new CallInformation(_callerID));
            }
        }

        public void Answer()
        {
            Console.WriteLine("Answer: " + _callerID);
        }

        public void Hangup()
        {
            Console.WriteLine("Hangup: " + _callerID);
        }
    }

    public class Line
    {
        public delegate void NewCallHandler(Call call);
        public event NewCallHandler NewCall;

        internal void Ring(string callerID)
        {
            Call call = new Call(callerID);
            if (NewCall != null)
            {
                NewCall(call);
            }
            call.RaiseCallInfo();
        }
    }

    public class Telephony
    {
        // Lines of every Telephony not yet shut down; one thread reads standard input for all.
        private static List<Line> openLines = new List<Line>();
        private static Thread reader;

        private List<Line> _lines = new List<Line>();

        public void Initialize()
        {
        }

        public Line CellularLine(MediaMode mode, CallPrivilege privilege)
        {
            Line line = new Line();
            lock (openLines)
            {
                _lines.Add(line);
                openLines.Add(line);
                if (reader == null)
                {
                    reader = new Thread(ReadCalls);
                    reader.IsBackground = true;
                    reader.Start();
                }
            }
            return line;
        }

        public void Shutdown()
        {
            lock (openLines)
            {
                foreach (Line line in _lines)
                {
                    openLines.Remove(line);
                }
                _lines.Clear();
            }
        }

        private static void ReadCalls()
        {
            string callerID;
            while ((callerID = Console.In.ReadLine()) != null)
            {
                Console.WriteLine("Call: " + callerID);
                Line[] lines;
                lock (openLines)
                {
                    lines = openLines.ToArray();
                }
                foreach (Line line in lines)
                {
                    line.Ring(callerID);
                }
            }
            lock (openLines)
            {
                reader = null;
            }
        }
    }
}
