/*
 * Describes one delivery method of a store; its code and name are the values that end up in a
 * delivery bill's seatcode and seatname. A new instance has status 1, is unselected and is
 * enabled.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class DeliverSeatInfo : NewClass
    {
        private long _id; public long id { get { return _id; } set { _id = value; NotifyPropertyChanged("id"); } }
        private long _spid; public long spid { get { return _spid; } set { _spid = value; NotifyPropertyChanged("spid"); } }
        private long _sid; public long sid { get { return _sid; } set { _sid = value; NotifyPropertyChanged("sid"); } }//所属门店
        private string _code; public string code { get { return _code; } set { _code = value; NotifyPropertyChanged("code"); } }//配送方式编码（对应配送单中的seatcode
        private string _name; public string name { get { return _name; } set { _name = value; NotifyPropertyChanged("name"); } }//配送方式名称（对应配送单中的seatname
        private int _AppUpdateFlag = 0; public int AppUpdateFlag { get { return _AppUpdateFlag; } set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); } }//最后更新标识
        private int _status = 1; public int status { get { return _status; } set { _status = value; NotifyPropertyChanged("status"); } }//状态
        /// <summary>
        /// IsSelected and IsEnabled are independent, so setting IsEnabled to false leaves
        /// IsSelected as it was.
        /// </summary>
        private bool _IsSelected = false; public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); } }
        private bool _IsEnabled = true; public bool IsEnabled { get { return _IsEnabled; } set { _IsEnabled = value; NotifyPropertyChanged("IsEnabled"); } }
    }
}
