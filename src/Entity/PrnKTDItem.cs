/*
 * Holds the text for a printed ticket as plain string properties, named for header values (title,
 * table, person count, time, staff, bill number, four user-defined header slots), item-row values
 * (index, dish name, count, unit, price, amount, memo), totals (current and summed counts and
 * amounts), four user-defined end slots and a final value. Each setter stores the value and then
 * calls NotifyPropertyChanged, inherited from NewClass. The name it passes comes from
 * XSaEpiRtULsnce8VTKTU.hheRtKlwyHj, called with a constant integer key. Getters only return their
 * backing field, so no property depends on another and callers may set them in any order.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// SerializableAttribute lets runtime serializers persist the private backing fields, so
    /// renaming a field or changing its type changes the serialized shape of stored instances.
    /// </summary>
    [Serializable]
    public class PrnKTDItem : NewClass
    {
        /// <summary>
        /// Most backing fields start as the empty string rather than null, so a getter read before
        /// any set returns "". Setters still accept null and store it unchanged.
        /// </summary>
        private string ticketTitle = "";
        /// <summary>
        /// Unlike its neighbours, tableNo gets its initial value from the same lookup used for
        /// notification names, evaluated once per instance while the fields initialize. The
        /// unchecked block lets the subtraction wrap around the int range instead of being rejected
        /// as a constant overflow.
        /// </summary>
        private string tableNo = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1321073240 - 841696502) ^ 2132204968);
        private string tableName = "";
        /// <summary>
        /// personNum is also seeded from the lookup rather than from "", so its default is whatever
        /// that call returns for this key.
        /// </summary>
        private string personNum = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1526653169 ^ 1526660587);
        private string regTime = "";
        private string waiterName = "";
        private string billNo = "";
        private string dianCaiYuanNo = "";
        private string dianCaiYuanName = "";
        private string userDefineH1 = "";
        private string userDefineH2 = "";
        private string userDefineH3 = "";
        private string userDefineH4 = "";
        private string biaoTou = "";
        private string xuHao = "";
        private string dishName = "";
        private string dishNums = "";
        private string dishUnit = "";
        private string dishPrice = "";
        private string dishAmount = "";
        private string dishMemo = "";
        private string currNums = "";
        private string currAmount = "";
        private string sumNums = "";
        private string sumAmount = "";
        private string userDefineE1 = "";
        private string userDefineE2 = "";
        private string userDefineE3 = "";
        private string userDefineE4 = "";
        /// <summary>
        /// Every field here is a string, so no numeric, date or length check happens anywhere in
        /// this class.
        /// </summary>
        private string dianCaiSJ = "";
        /// <summary>
        /// Every property below follows the same setter pattern. It assigns first and then
        /// notifies, so any code run by NotifyPropertyChanged that reads this property sees the new
        /// value. There is no equality check, so setting the same value again still notifies. The
        /// properties are virtual, so a subclass can override the getter or setter and change this
        /// pattern.
        /// </summary>
        public virtual string TicketTitle
        {
            get
            {
                return ticketTitle;
            }
            set
            {
                ticketTitle = value;
                // The key is the result of the whole constant expression, not any single literal.
                // Editing one operand changes which name the lookup returns and so which property
                // listeners are told about.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(877966167 ^ 877890687));
            }
        }

        /// <summary>
        /// Setting this replaces the lookup-derived default from field initialization, and nothing
        /// in this class restores that default afterwards.
        /// </summary>
        public virtual string TableNo
        {
            get
            {
                return tableNo;
            }
            set
            {
                tableNo = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-177202488 ^ -177198072));
            }
        }

        public virtual string TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                tableName = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1572586717 ^ 1572666271));
            }
        }

        /// <summary>
        /// Kept as a string, so any text is stored as given, including null or non-numeric text,
        /// and nothing here parses or range-checks it.
        /// </summary>
        public virtual string PersonNum
        {
            get
            {
                return personNum;
            }
            set
            {
                personNum = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503778394));
            }
        }

        /// <summary>
        /// No date parsing or format check happens here; the getter returns exactly the string the
        /// setter received.
        /// </summary>
        public virtual string RegTime
        {
            get
            {
                return regTime;
            }
            set
            {
                regTime = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2005952033 ^ -2006393251));
            }
        }

        public virtual string WaiterName
        {
            get
            {
                return waiterName;
            }
            set
            {
                waiterName = value;
                // This key shifts left by 4 before the XOR. A left shift on int drops the high
                // bits and is never overflow-checked, so it needs no unchecked block.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1028686033 << 4 ^ 720419578));
            }
        }

        public virtual string BillNo
        {
            get
            {
                return billNo;
            }
            set
            {
                billNo = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(1899834594)) ^ -1899829842));
            }
        }

        public virtual string DianCaiYuanNo
        {
            get
            {
                return dianCaiYuanNo;
            }
            set
            {
                dianCaiYuanNo = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1755853253 ^ -1756330843));
            }
        }

        public virtual string DianCaiYuanName
        {
            get
            {
                return dianCaiYuanName;
            }
            set
            {
                dianCaiYuanName = value;
                // The key applies bitwise complement to a constant before the XOR; complement
                // cannot overflow.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-638688398 ^ 639030833));
            }
        }

        public virtual string UserDefineH1
        {
            get
            {
                return userDefineH1;
            }
            set
            {
                userDefineH1 = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1470947981 + -148398779) ^ -1619163812));
            }
        }

        public virtual string UserDefineH2
        {
            get
            {
                return userDefineH2;
            }
            set
            {
                userDefineH2 = value;
                // The key chains two XORs. Because XOR is associative, regrouping these three
                // operands gives the same key.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-84318665 ^ 569175192 ^ -619525457));
            }
        }

        public virtual string UserDefineH3
        {
            get
            {
                return userDefineH3;
            }
            set
            {
                userDefineH3 = value;
                // This key shifts left by 6 before the XOR, so bits shifted past the top of the
                // int are discarded.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1171221285 << 6 ^ 1943898460));
            }
        }

        public virtual string UserDefineH4
        {
            get
            {
                return userDefineH4;
            }
            set
            {
                userDefineH4 = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1685348000 ^ -1685266088));
            }
        }

        public virtual string BiaoTou
        {
            get
            {
                return biaoTou;
            }
            set
            {
                biaoTou = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1726033777)) ^ 1726377339));
            }
        }

        public virtual string XuHao
        {
            get
            {
                return xuHao;
            }
            set
            {
                xuHao = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1657744694 ^ -1657300248));
            }
        }

        /// <summary>
        /// The item-row properties are independent strings. Setting DishName does not clear or
        /// update any other row value, so reusing an instance for another dish means setting each
        /// row property again.
        /// </summary>
        public virtual string DishName
        {
            get
            {
                return dishName;
            }
            set
            {
                dishName = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1219561468 ^ -1219861720));
            }
        }

        public virtual string DishNums
        {
            get
            {
                return dishNums;
            }
            set
            {
                dishNums = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906486599));
            }
        }

        public virtual string DishUnit
        {
            get
            {
                return dishUnit;
            }
            set
            {
                dishUnit = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-231619338 - -573989263) ^ 342825449));
            }
        }

        /// <summary>
        /// DishPrice, DishNums and DishAmount are separate strings. Nothing here computes the
        /// amount from price and count or checks that they agree.
        /// </summary>
        public virtual string DishPrice
        {
            get
            {
                return dishPrice;
            }
            set
            {
                dishPrice = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1201275610 ^ 1201487174));
            }
        }

        public virtual string DishAmount
        {
            get
            {
                return dishAmount;
            }
            set
            {
                dishAmount = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1798343430 - 553916424) ^ 1942757102));
            }
        }

        public virtual string DishMemo
        {
            get
            {
                return dishMemo;
            }
            set
            {
                dishMemo = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427457996));
            }
        }

        /// <summary>
        /// The current and summed totals are not recalculated when dish values change. Each total
        /// holds only what was last assigned to it.
        /// </summary>
        public virtual string CurrNums
        {
            get
            {
                return currNums;
            }
            set
            {
                currNums = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1497953819 ^ -1498397893));
            }
        }

        public virtual string CurrAmount
        {
            get
            {
                return currAmount;
            }
            set
            {
                currAmount = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(1863142102)) ^ -1862926376));
            }
        }

        public virtual string SumNums
        {
            get
            {
                return sumNums;
            }
            set
            {
                sumNums = value;
                // The unchecked block lets this subtraction wrap when the constant result would
                // leave the int range.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(152882073 - 827726992) ^ -675159037));
            }
        }

        public virtual string SumAmount
        {
            get
            {
                return sumAmount;
            }
            set
            {
                sumAmount = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-139142657 + 299401010) ^ 160045829));
            }
        }

        public virtual string UserDefineE1
        {
            get
            {
                return userDefineE1;
            }
            set
            {
                userDefineE1 = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-163186110 - 818411546) ^ -981909342));
            }
        }

        public virtual string UserDefineE2
        {
            get
            {
                return userDefineE2;
            }
            set
            {
                userDefineE2 = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558489977));
            }
        }

        public virtual string UserDefineE3
        {
            get
            {
                return userDefineE3;
            }
            set
            {
                userDefineE3 = value;
                // This key shares its left XOR operand with the TicketTitle key. Only the full XOR
                // result decides the name, so the two keys still differ.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(877966167 ^ 877916565));
            }
        }

        public virtual string UserDefineE4
        {
            get
            {
                return userDefineE4;
            }
            set
            {
                userDefineE4 = value;
                // Like WaiterName's key, this one shifts left by 4 before the XOR and drops any
                // bits moved out of the int.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1759092418 << 4 ^ 1918980414));
            }
        }

        /// <summary>
        /// This is the last field declared and the last property notified. Its setter behaves
        /// exactly like the others.
        /// </summary>
        public virtual string DianCaiSJ
        {
            get
            {
                return dianCaiSJ;
            }
            set
            {
                dianCaiSJ = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755593409));
            }
        }
    }
}
