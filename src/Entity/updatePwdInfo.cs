/*
 * Carries a change-password request: the user id, the text typed as the old password, the stored
 * password and the new one. Each is announced through the inherited NotifyPropertyChanged when
 * set.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class updatePwdInfo : NewClass
    {
        private int _userid = 0;

        public virtual   int userid
        {
            set { _userid = value; NotifyPropertyChanged("userid"); }
            get { return _userid; }
        }

        /// <summary>
        /// The three password fields start null rather than empty, unlike userid, which starts at
        /// 0.
        /// </summary>
        private string _oldpass;
        /// <summary>
        /// 输入的原始密码
        /// </summary>
        public virtual   string oldpass
        {
            set { _oldpass = value; NotifyPropertyChanged("oldpass"); }
            get { return _oldpass; }
        }

        private string _password;
        /// <summary>
        /// 数据库里的密码
        /// </summary>
        public virtual   string password
        {
            set { _password = value; NotifyPropertyChanged("password"); }
            get { return _password; }
        }

        private string _password2;
        /// <summary>
        /// 要修改的密码
        /// </summary>
        public virtual   string password2
        {
            set { _password2 = value; NotifyPropertyChanged("password2"); }
            get { return _password2; }
        }
    }
}
