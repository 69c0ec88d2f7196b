/*
 * Holds a reply carrying a list of DeliverFlowInfo records, with a numeric return code and a
 * message.
 */
using System.Collections.Generic;

namespace ZalroDex.Entity.deliver
{
    /// <summary>
    /// Plain properties without change notification; data stays null until it is assigned.
    /// </summary>
    public class DeliverFlowInfoResponseData
    {
        private List<DeliverFlowInfo> _data;
        public List<DeliverFlowInfo> data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        private int _retcode;
        public int retcode
        {
            get { return this._retcode; }
            set { this._retcode = value; }
        }

        private string _retmsg;
        public string retmsg
        {
            get { return this._retmsg; }
            set { this._retmsg = value; }
        }
    }
}
