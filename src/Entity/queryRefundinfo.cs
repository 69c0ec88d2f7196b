/*
 * Holds a payment count, a name, an amount and a payment id as plain get/set properties. Unlike
 * the other entities here, it has no change notification, no base class, no Serializable attribute
 * and no JSON constructor.
 */
namespace ZalroDex.Entity
{
    public class queryRefundinfo
    {
        //支付笔数
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _paycount;
		//付款区分名称
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _name;
		//支付金额
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal _payamt;
		//支付区分
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _payid;
		/// <summary>
		/// The DebuggerBrowsable attributes hide the backing fields in the debugger, so the
		/// debugger shows these properties instead.
		/// </summary>
		public int paycount
		{
			get
			{
				return this._paycount;
			}
			set
			{
				this._paycount = value;
			}
		}
		public string name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}
		/// <summary>
		/// A decimal amount that starts at 0 and is stored exactly as assigned.
		/// </summary>
		public decimal payamt
		{
			get
			{
				return this._payamt;
			}
			set
			{
				this._payamt = value;
			}
		}
		/// <summary>
		/// A plain int with no range check. Any value can be assigned.
		/// </summary>
		public int payid
		{
			get
			{
				return this._payid;
			}
			set
			{
				this._payid = value;
			}
		}
    }
}
