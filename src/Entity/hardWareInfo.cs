/*
 * Holds a named configuration made of command strings, a receipt length kept as text, and string
 * lists for ports, baud rates and formats. Each property stores its value and calls
 * NotifyPropertyChanged with its own name. Unlike the two entity classes above, its properties are
 * not virtual.
 */
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    [Serializable]
    public class hardWareInfo:NewClass
    {
        public int ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }
        private int _ID;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }
        private string _Name;

        /// <summary>
        /// ReceiptLength is kept as a string, so any numeric use requires parsing by the caller.
        /// </summary>
        public string ReceiptLength
        {
            get { return _ReceiptLength; }
            set { _ReceiptLength = value; NotifyPropertyChanged("ReceiptLength"); }
        }
        private string _ReceiptLength;
        /// <summary>
        /// The list fields have no initializer, so Ports, OpenCashierBoxCmd, Baud and ExpFormat are
        /// null until assigned. The notification call happens only when a whole list is assigned,
        /// not when items are added to an existing one.
        /// </summary>
        public List<string> Ports
        {
            get { return _Ports; }
            set { _Ports = value; NotifyPropertyChanged("Ports"); }
        }
        private List<string> _Ports;
        public string CutpageCmd
        {
            get { return _CutpageCmd; }
            set { _CutpageCmd = value; NotifyPropertyChanged("CutpageCmd"); }
        }
        private string _CutpageCmd;
        public List<string> OpenCashierBoxCmd
        {
            get { return _OpenCashierBoxCmd; }
            set { _OpenCashierBoxCmd = value; NotifyPropertyChanged("OpenCashierBoxCmd"); }
        }
        private List<string> _OpenCashierBoxCmd;
        public string ElcCmd
        {
            get { return _ElcCmd; }
            set { _ElcCmd = value; NotifyPropertyChanged("ElcCmd"); }
        }
        private string _ElcCmd;
        public string StartCmd
        {
            get { return _StartCmd; }
            set { _StartCmd = value; NotifyPropertyChanged("StartCmd"); }
        }
        private string _StartCmd;
        public string EndCmd
        {
            get { return _EndCmd; }
            set { _EndCmd = value; NotifyPropertyChanged("EndCmd"); }
        }
        private string _EndCmd;
        /// <summary>
        /// Baud holds strings, not numbers, so converting a selected entry is left to the caller.
        /// </summary>
        public List<string> Baud
        {
            get { return _Baud; }
            set { _Baud = value; NotifyPropertyChanged("Baud"); }
        }
        private List<string> _Baud;
        public string DevType
        {
            get { return _DevType; }
            set { _DevType = value; NotifyPropertyChanged("DevType"); }
        }
        private string _DevType;
        public List<string> ExpFormat
        {
            get { return _ExpFormat; }
            set { _ExpFormat = value; NotifyPropertyChanged("ExpFormat"); }
        }
        private List<string> _ExpFormat;
    }
}
