/*
 * Shows a maximized waiting window with a dot spinner, caption text, an optional close button and
 * an optional seconds countdown while a BackgroundWorker runs. No DoWork handler is attached here,
 * so the caller adds one to BWAsyn and then calls a RunBWAsyn overload. On completion the worker's
 * result is stored in retObj, DialogResult becomes true and the window closes. Confirmed cancels
 * from the close button, Escape, or a click on a Leshua-pay window ask the worker to stop, set
 * DialogResult false and close. The spinner is driven by _dt, and the countdown by the separate
 * dt.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

#endregion

namespace ZalroDex.Controls
{
    public partial class LoadingWait : NewWindow
    {
        /// <summary>
        /// The ring is split into 10 slots of 2π/10 = 36°, but only nine dots (C0–C8) are placed,
        /// so one slot stays empty. The 36° spinner step in _dt_Tick moves the whole ring by
        /// exactly one slot.
        /// </summary>
        private const int CircleEllipseCount = 10;
        /// <summary>
        /// Used both as the ring radius and as the offset from the canvas origin, so dot positions
        /// range from 0 to 100.
        /// </summary>
        private const double Radius = 50;

        /// <summary>
        /// Spinner timer at ContextIdle priority, ticking every 90 ms; separate from dt, which
        /// counts seconds.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _dt;
        /// <summary>
        /// Public so the caller can attach DoWork and check CancellationPending. Its completion
        /// handler is wired in the constructor.
        /// </summary>
        public BackgroundWorker BWAsyn;//异步执行
        //底部显示文字
        private string _LabelTextBoxText = null;
        /// <summary>
        /// Caption text; raises change notification so the binding refreshes, with the window as
        /// its own DataContext.
        /// </summary>
        public string LabelTextBoxText
        {
            get { return this._LabelTextBoxText; }
            set { this._LabelTextBoxText = value; NotifyPropertyChanged("LabelTextBoxText"); }
        }

        //关闭按钮
        private Visibility _closeBtVisility = Visibility.Visible;
        /// <summary>
        /// Set to Collapsed by the constructor when showClose is false.
        /// </summary>
        public Visibility closeBtVisility
        {
            get { return this._closeBtVisility; }
            set { this._closeBtVisility = value; NotifyPropertyChanged("closeBtVisility"); }
        }

        //定时器
        System.Windows.Threading.DispatcherTimer dt = new System.Windows.Threading.DispatcherTimer();
        private string _AutoCounterText = "";
        /// <summary>
        /// The getter derives its text from _AutoCounter rather than the stored field: 5 gives
        /// "5秒", and 0 gives an empty string.
        /// </summary>
        public string AutoCounterText
        {
            get {
                if (this._AutoCounter == 0) return "";
                else return this._AutoCounter.ToString()+"秒";
            }
            set { this._AutoCounterText = value; NotifyPropertyChanged("AutoCounterText"); }
        }

        private int _AutoCounter = 0;
        /// <summary>
        /// The setter also notifies AutoCounterText, because that text is computed from this
        /// counter.
        /// </summary>
        public int AutoCounter
        {
            get { return this._AutoCounter; }
            set { this._AutoCounter = value; NotifyPropertyChanged("AutoCounter"); NotifyPropertyChanged("AutoCounterText"); }
        }

        /// <summary>
        /// When true, a left mouse-button release anywhere on the window offers to cancel.
        /// </summary>
        public bool IsLeshuaPay = false;

        /// <summary>
        /// The worker's e.Result. It stays null when the run was cancelled or DoWork threw, because
        /// reading Result throws before the assignment.
        /// </summary>
        public object retObj = null;

        public LoadingWait(string labelTextBoxText, bool isLeshuaPay = false, bool showClose = true, int seconds = 0,bool transparentBgColor = false)
        {
            InitializeComponent();

            // Manual placement at 0,0 combined with Maximized makes the window fill the screen.
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            //窗口位置
            this.Left = 0;
            this.Top = 0;
            //窗口大小
            this.WindowState = System.Windows.WindowState.Maximized;

            this._dt = new System.Windows.Threading.DispatcherTimer(
                System.Windows.Threading.DispatcherPriority.ContextIdle,
                this.Dispatcher);
            // At 36° per tick, a full turn takes 10 ticks, which is 900 ms.
            this._dt.Interval = new TimeSpan(0, 0, 0, 0, 90);

            //显示文字
            this.LabelTextBoxText = labelTextBoxText;
            this.IsLeshuaPay = isLeshuaPay;

            //进度条后台执行
            this.BWAsyn = new BackgroundWorker();
            this.BWAsyn.WorkerSupportsCancellation = true;
            this.BWAsyn.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWAsyn_RunWorkerCompleted);

            //是否显示关闭按钮
            if (!showClose)
            {
                //关闭按钮
                this.closeBtVisility = System.Windows.Visibility.Collapsed;
            }

            // Set before the window loads so that BaseWindows_Loaded sees a nonzero value and
            // starts dt.
            this.AutoCounter = seconds;

            // A transparent background would make the default dots hard to see, so all nine dots
            // get one shared blue brush.
            if (transparentBgColor) {
                this.Background = Brushes.Transparent;
                SolidColorBrush customizedBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF92BFF0"));
                this.C0.Fill = customizedBlue;
                this.C1.Fill = customizedBlue;
                this.C2.Fill = customizedBlue;
                this.C3.Fill = customizedBlue;
                this.C4.Fill = customizedBlue;
                this.C5.Fill = customizedBlue;
                this.C6.Fill = customizedBlue;
                this.C7.Fill = customizedBlue;
                this.C8.Fill = customizedBlue;
            }

            // Lets XAML bindings reach LabelTextBoxText, closeBtVisility and AutoCounterText on
            // the window itself.
            this.DataContext = this;
        }

        /// <summary>
        /// Start and Stop must alternate. Two Starts without a Stop would attach the handler twice,
        /// and the spinner would jump 72° per tick.
        /// </summary>
        private void Start()
        {
            _dt.Tick += new EventHandler(_dt_Tick);
            _dt.Start();
        }

        private void Stop()
        {
            _dt.Stop();
            // Removing works with a new delegate because delegates compare equal by target and
            // method.
            _dt.Tick -= new EventHandler(_dt_Tick);
        }

        private void _dt_Tick(object sender, EventArgs e)
        {
            // Wraps at a full turn: 324 + 36 = 360 % 360 = 0.
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 36) % 360;
        }

        /// <summary>
        /// Places dot i at angle π + i·36°, going round the ring from the top.
        /// </summary>
        private void StartIndicator() {
            SetPosition(C0, Math.PI, 0 + 0, 2 * Math.PI / CircleEllipseCount);
            SetPosition(C1, Math.PI, 0 + 1, 2 * Math.PI / CircleEllipseCount);
            SetPosition(C2, Math.PI, 0 + 2, 2 * Math.PI / CircleEllipseCount);
            SetPosition(C3, Math.PI, 0 + 3, 2 * Math.PI / CircleEllipseCount);
            SetPosition(C4, Math.PI, 0 + 4, 2 * Math.PI / CircleEllipseCount);
            SetPosition(C5, Math.PI, 0 + 5, 2 * Math.PI / CircleEllipseCount);
            SetPosition(C6, Math.PI, 0 + 6, 2 * Math.PI / CircleEllipseCount);
            SetPosition(C7, Math.PI, 0 + 7, 2 * Math.PI / CircleEllipseCount);
            SetPosition(C8, Math.PI, 0 + 8, 2 * Math.PI / CircleEllipseCount);
        }

        /// <summary>
        /// Left is Radius + sin·Radius and Top is Radius + cos·Radius. For i=0 the angle is π,
        /// giving Left 50 and Top 0 (top centre). For i=5 the angle is 2π, giving Left 50 and Top
        /// 100 (bottom centre).
        /// </summary>
        private void SetPosition(Ellipse ellipse, double p, double i, double ip)
        {
            ellipse.SetValue(Canvas.LeftProperty, Radius + Math.Sin(p + i * ip) * Radius);
            ellipse.SetValue(Canvas.TopProperty, Radius + Math.Cos(p + i * ip) * Radius);
        }

        /// <summary>
        /// Only positions the dots; rotation starts from the visibility change.
        /// </summary>
        private void Canvas_Loaded(object sender, RoutedEventArgs e)
        {
            StartIndicator();
        }

        private void Canvas_Unloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// NewValue is the new visibility flag: true starts the spinner and false stops it.
        /// </summary>
        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var myBool = (bool)e.NewValue;
            if (myBool)
                Start();
            else
                Stop();
        }

        private void BWAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled is true only if DoWork set e.Cancel; CancelAsync alone only sets
            // CancellationPending. Reading Result throws when DoWork threw, and setting
            // DialogResult throws unless the window was shown with ShowDialog. The catch shows
            // the error of a failed run, so it is not taken for a cancel, and lets Close still run.
            if (!e.Cancelled)
            {
                try
                {
                    this.retObj = e.Result;
                    this.DialogResult = true;
                }
                catch
                {
                    if (e.Error != null) CMessageBox.Show(e.Error.Message);
                }
            }
            this.Close();//关闭界面
        }

        /// <summary>
        /// Shared cancel path for the close button and Escape, where sender is null. Nothing
        /// changes unless the user answers Yes.
        /// </summary>
        private void Button_Click(object sender)
        {
            if (CMessageBox.Show("取消本操作?", "提示", CMessageBoxButton.YesNO, CMessageBoxImage.None) == CMessageBoxResult.Yes)
            {
                // CancelAsync only sets CancellationPending, so the work actually stops only if
                // DoWork checks that flag.
                if (this.BWAsyn.IsBusy)
                {
                    this.BWAsyn.CancelAsync();
                }

                // Setting DialogResult throws when the window was not opened with ShowDialog; the
                // empty catch lets Close still run.
                try
                {
                    this.DialogResult = false;
                }
                catch
                {
                }

                this.Close();//关闭界面
            }
        }

        private void LoadingWait_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape goes through the same confirmation; Handled stops the key from travelling
            // further.
            if (e.Key == Key.Escape)
            {
                this.Button_Click(null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 运行后台线程
        /// </summary>
        public void RunBWAsyn(String param)
        {
            // RunWorkerAsync throws if the worker is already busy. The string reaches DoWork as
            // e.Argument.
            if (this.BWAsyn != null)
            {
                this.BWAsyn.RunWorkerAsync(param);//调用异步工作--->传参
            }
        }

        public void RunBWAsyn(Object obj)
        {
            if (this.BWAsyn != null)
            {
                // Any object passed here reaches DoWork as e.Argument.
                this.BWAsyn.RunWorkerAsync(obj);//调用异步工作--->传参
            }
        }

        public void RunBWAsyn()
        {
            if (this.BWAsyn != null)
            {
                // DoWork receives a null e.Argument.
                this.BWAsyn.RunWorkerAsync();//调用异步工作
            }
        }

        /// <summary>
        /// Active only when IsLeshuaPay is true. The event is marked handled only when the user
        /// confirms the cancel.
        /// </summary>
        private void BaseWindows_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.IsLeshuaPay) {
                if (CMessageBox.Show("取消本操作?", "提示", CMessageBoxButton.YesNO, CMessageBoxImage.None) == CMessageBoxResult.Yes)
                {
                    if (this.BWAsyn.IsBusy)
                    {
                        this.BWAsyn.CancelAsync();
                    }

                    try
                    {
                        this.DialogResult = false;
                    }
                    catch
                    {
                    }

                    this.Close();//关闭界面
                    e.Handled = true;
                }
            }
        }

        private void BaseWindows_Loaded(object sender, RoutedEventArgs e)
        {
            // With a zero counter no timer starts, and AutoCounterText stays empty.
            if (this.AutoCounter > 0) {
                this.dt.Tick += new EventHandler(dt_Tick);
                this.dt.Interval = new TimeSpan(0, 0, 1);
                this.dt.Start();
            }
        }

        private void dt_Tick(object a, EventArgs c)
        {
            // Decrements once a second and stops at zero, at which point the text becomes empty.
            // Reaching zero does not close the window.
            this.AutoCounter--;
            if (this.AutoCounter == 0) this.dt.Stop();
        }

        private void BaseWindows_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Stops the countdown so no ticks run after closing; errors while stopping are
                // ignored.
                if (this.dt != null) this.dt.Stop();
            }
            catch {
            }
        }

        private void cLose_Click(object a, RoutedEventArgs c) {
            // Forwards with a null sender, like the Escape key does.
            this.Button_Click(null);
        }

        /// <summary>
        /// Returns null unless the worker completed with a readable result.
        /// </summary>
        public object GetResultObject()
        {
            return this.retObj;
        }
    }
}
