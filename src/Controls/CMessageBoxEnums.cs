namespace ZalroDex.Controls
{
    /// <summary>
    /// 消息框的返回值
    /// </summary>
    public enum CMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }

    /// <summary>
    /// 消息框显示的按钮
    /// </summary>
    public enum CMessageBoxButton
    {
        OK,
        OKCancel,
        YesNO,
        YesNoCancel
    }

    /// <summary>
    /// 消息框的图片类型
    /// </summary>
    public enum CMessageBoxImage
    {
        None
    }

    /// <summary>
    /// 消息框的默认按钮
    /// </summary>
    public enum CMessageBoxDefaultButton
    {
        OK,
        Cancel,
        Yes,
        No,
        None
    }

    /// <summary>
    /// 消息框按钮的样式
    /// </summary>
    public enum ButtonStyle
    {
        NormalButtonStyle,
        NotNormalButtonStyle
    }
}
