/*
 * Holds a reply carrying a list of DeliverMasterInfo records, with a numeric return code and a
 * return message.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace ZalroDex.Entity.deliver
{
    #region Attributes

    // [Serializable] lets .NET runtime serialization write the private backing fields, so the
    // element types in data need the same attribute to be written.
    [Serializable()]

    #endregion

    public class DeliverResponseData
    {
        private List<DeliverMasterInfo> _data;

        public List<DeliverMasterInfo> data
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
