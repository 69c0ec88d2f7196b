/*
 * Pairs an integer ID with two text labels for one status choice. Each setter stores its value and
 * passes a label to NotifyPropertyChanged from NewClass.
 */
using ZalroDex.Entity;
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class datagridStatusInfo : NewClass
    {
        /// <summary>
        /// ID
        /// </summary>
        private int _ID;
        /// <summary>
        /// Virtual, so a subclass can override the property along with its notification.
        /// </summary>
        public virtual int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        /// 中文名
        /// </summary>
        private string _Name;
        public virtual string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("中 文 名");
            }
        }

        /// <summary>
        /// 英文名称
        /// </summary>
        private string _EName;
        public virtual string EName
        {
            get { return _EName; }
            set
            {
                _EName = value;
                NotifyPropertyChanged("英 文 名");
            }
        }

        public datagridStatusInfo()
        {
        }

        /// <summary>
        /// Assigns through the setters, so each of the three values raises its notification during
        /// construction.
        /// </summary>
        public datagridStatusInfo(int id, string name, string ename)
        {
            ID = id;
            Name = name;
            EName = ename;
        }
    }
}
