/*
 * Applies the configured cash adjustment to a payment amount. The mode (MoLing, Round or Ceil) and
 * the step (Jiao, Yuan or ShiYuan) are parsed from session parameters. The amount is rewritten
 * through the ref argument, and the method returns the original amount minus the new one. A blank
 * or NoHandle mode leaves the amount untouched and returns zero, and a blank step defaults to
 * Jiao.
 */
using System;

namespace ZalroDex.Service {
    public class AmountHandleService : BaseService {
        public AmountHandleService() {

        }

        /// <summary>
        /// 特殊的金额处理
        /// </summary>
        /// <param name="amount">实收金额</param>
        /// <returns>round_xian</returns>
        public static decimal AmountHandle(ref decimal amount) {
            string amountHandleMode = AppContext.CurrentSession.SysParainfo.AmountHandle;
            var amountHandle = EnumAmountHandle.NoHandle;
            if (!string.IsNullOrWhiteSpace(amountHandleMode)) {
                // int.Parse throws on non-numeric text. A number with no matching enum member
                // still casts; it then falls through the switch, leaving the amount unchanged and
                // returning zero.
                var amountHandleInt = int.Parse(amountHandleMode);
                amountHandle = (EnumAmountHandle)amountHandleInt;
            }

            if (amountHandle == EnumAmountHandle.NoHandle) {
                return Decimal.Zero;
            }

            string amountDetailMode = AppContext.CurrentSession.SysParainfo.AmountHandleDetail;
            var amountHandleDetail = EnumAmountHandleDetail.Jiao;
            if (!string.IsNullOrWhiteSpace(amountDetailMode)) {
                var amountHandleDetailInt = int.Parse(amountDetailMode);
                amountHandleDetail = (EnumAmountHandleDetail)amountHandleDetailInt;
            }

            var preAmount = amount;
            int temp = 0;
            decimal t = 0;

            switch (amountHandle) {
                case EnumAmountHandle.MoLing:
                    switch (amountHandleDetail) {
                        case EnumAmountHandleDetail.Jiao:
                            //1. 2.56  25.6 25 2.5
                            temp = (int)(amount * 10);
                            amount = (decimal)((float)temp / 10);
                            break;
                        case EnumAmountHandleDetail.Yuan:
                            //+ 抹零 2.56 2
                            amount = Math.Truncate(amount);
                            break;
                        case EnumAmountHandleDetail.ShiYuan:
                            //+ 抹零 25.6 20
                            t = amount / 10;
                            amount = Math.Truncate(t) * 10;
                            break;
                    }
                    break;
                case EnumAmountHandle.Round:
                    switch (amountHandleDetail) {
                        case EnumAmountHandleDetail.Jiao:
                            // + 四舍五入 2.56 2.6    256，
                            amount = BaseService.Round(amount, 1);
                            break;
                        case EnumAmountHandleDetail.Yuan:
                            // + 四舍五入 2.54 3     254
                            if (amount >= Decimal.Zero) {
                                amount = (int)(amount + 0.5M);
                            } else {
                                amount = (int)(amount - 0.5M);
                            }
                            break;
                        case EnumAmountHandleDetail.ShiYuan:
                            // + 四舍五入 25.6 30   256
                            if (amount % 10 >= 5) {
                                amount = (int)(amount / 10 + 1) * 10;
                            } else if (amount % 10 <= -5) {
                                amount = (int)(amount / 10 - 1) * 10;
                            } else {
                                amount = (int)(amount / 10) * 10;
                            }
                            break;
                    }
                    break;
                case EnumAmountHandle.Ceil:
                    switch (amountHandleDetail) {
                        case EnumAmountHandleDetail.Jiao:
                            // + 进位 2.56 2.6
                            t = Math.Ceiling(amount * 10);
                            amount = t / 10;
                            break;
                        case EnumAmountHandleDetail.Yuan:
                            // + 进位 2.54 3
                            amount = Math.Ceiling(amount);
                            break;
                        case EnumAmountHandleDetail.ShiYuan:
                            // + 进位 25.6 30
                            if (amount % 10 != 0) {
                                amount = Math.Ceiling(amount / 10) * 10;
                            }
                            break;
                    }
                    break;
            }

            // The result is positive when the amount was lowered and negative when it was raised.
            // For example, Ceil with Yuan on 2.54 returns -0.46.
            return preAmount - amount;
        }
    }
}
