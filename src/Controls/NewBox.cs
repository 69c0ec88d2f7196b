using System.Windows.Controls;

namespace ZalroDex.Controls
{
    /// <summary>
    /// 输入框
    /// </summary>
    public class NewBox : TextBox
    {
    }

    /// <summary>
    /// 开关选择框
    /// </summary>
    public class BulletCheckBox : CheckBox
    {
    }
}
