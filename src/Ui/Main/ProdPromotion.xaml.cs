/*
 * Edits one promotion record: a master row plus its detail lines, which are either products in a
 * grid (Type 1) or product types shown as clickable tags (Type 2). Window_Loaded sets up the lists
 * and either builds a new master with defaults or loads an existing one by ID. The select and
 * delete buttons change PromDetailList, and removed stored lines are kept in DeleteProdDetailList.
 * Save validates the master and details, then sends the master first and the details second, and
 * stops at the first failed request.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace ZalroDex.Ui.Main
{
	public partial class ProdPromotion : NewWindow
	{
		private string _title;

		private prodPromotionMasterInfo _promMasterInfo;

		private ObservableCollection<prodPromotionDetailInfo> _promDetailList;

		/// <summary>
		/// The tag the user last clicked in Type 2 mode. It is set by photoItem_MouseLeftButtonUp,
		/// and DeleteProd_Click deletes it.
		/// </summary>
		private prodPromotionDetailInfo _singlePromotion;

		/// <summary>
		/// Stored lines (ID not 0) removed by the user. Save sends them with flag 2 after the
		/// remaining lines.
		/// </summary>
		public List<prodPromotionDetailInfo> DeleteProdDetailList;

		private List<specInfo> _specInfoList;

		private ObservableCollection<userInfo> _userList;

		private ObservableCollection<storeInfo> _storeList;

		private ObservableCollection<datagridStatusInfo> _promMasterTypeList;

		private bool _isAdd = true;

		/// <summary>
		/// Becomes true after a save-and-add, so that Cancel still reports DialogResult true.
		/// </summary>
		private bool _isContinuedAdd = false;

		/// <summary>
		/// Stays 0 in add mode. ReloadGridForQty uses it to load existing detail lines.
		/// </summary>
		private long _masterID = 0L;

		public virtual string title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
				NotifyPropertyChanged("title");
			}
		}

		public prodPromotionMasterInfo PromMasterInfo
		{
			get
			{
				return _promMasterInfo;
			}
			set
			{
				_promMasterInfo = value;
				NotifyPropertyChanged("PromMasterInfo");
			}
		}

		public ObservableCollection<prodPromotionDetailInfo> PromDetailList
		{
			get
			{
				return _promDetailList;
			}
			set
			{
				_promDetailList = value;
				NotifyPropertyChanged("PromDetailList");
			}
		}

		/// <summary>
		/// Unlike title and the master, this setter and the user and store setters below raise no
		/// change notification.
		/// </summary>
		public List<specInfo> SpecInfoList
		{
			get
			{
				return _specInfoList;
			}
			set
			{
				_specInfoList = value;
			}
		}

		public ObservableCollection<userInfo> UserList
		{
			get
			{
				return _userList;
			}
			set
			{
				_userList = value;
			}
		}

		public ObservableCollection<storeInfo> StoreList
		{
			get
			{
				return _storeList;
			}
			set
			{
				_storeList = value;
			}
		}

		public ObservableCollection<datagridStatusInfo> PromMasterTypeList
		{
			get
			{
				return _promMasterTypeList;
			}
			set
			{
				_promMasterTypeList = value;
				NotifyPropertyChanged("PromMasterTypeList");
			}
		}

		public ProdPromotion()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Edit mode: Window_Loaded loads the master with this ID instead of creating a new one.
		/// </summary>
		public ProdPromotion(long masterid)
		{
			InitializeComponent();
			this._isAdd = false;
			this._masterID = masterid;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Both lists must exist before InitForAdd, which clears PromDetailList.
			PromDetailList = new ObservableCollection<prodPromotionDetailInfo>();
			DeleteProdDetailList = new List<prodPromotionDetailInfo>();
			if (this._isAdd)
			{
				title = Constants.AddPromotion;
				InitForAdd();
			}
			else
			{
				title = Constants.EditPromotion;
				if (this._masterID > 0)
				{
					PromMasterInfo = PromotionService.GetProdPromMasterInfo(this._masterID);
				}
			}
			SpecInfoList = new List<specInfo>();
			DbService.GetSpecInfoList(GlobalData.SPID, SpecInfoList);
			SpecColumn.ItemsSource = SpecInfoList;
			UserList = new ObservableCollection<userInfo>();
			DbService.GetUserList(GlobalData.SID, "", UserList);
			// Shows the operator's code only when that user is in the store's user list. Otherwise
			// the field is left as it is.
			if (PromMasterInfo.OperID > 0)
			{
				userInfo userInfo = UserList.FirstOrDefault((userInfo a) => a.ID == PromMasterInfo.OperID);
				if (userInfo != null)
				{
					txtCreateUser.Text = userInfo.Code;
				}
			}
			// When the current store equals the parent ID, the list includes an "all" entry. Other
			// stores get only the current store list.
			if (GlobalData.SID == GlobalData.SPID)
			{
				StoreList = BaseService.GetStoreListWithAll().ToObservableCollection();
			}
			else
			{
				StoreList = BaseService.GetCurrentStoreList().ToObservableCollection();
			}
			PromMasterTypeList = BaseService.GetPromMasterTypeList();
		}

		private void InitForAdd()
		{
			PromMasterInfo = new prodPromotionMasterInfo();
			PromMasterInfo.SID = GlobalData.SID;
			PromMasterInfo.SPID = GlobalData.SPID;
			// The start date is today at midnight. DateTime.Parse of a time-only string gives
			// today's date at that time, so StartTime and EndTime cover 00:00 to 23:59 today.
			PromMasterInfo.StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			PromMasterInfo.EndDate = ReportDateService.GetMonthLastDay(DateTime.Now);
			PromMasterInfo.StartTime = DateTime.Parse("00:00");
			PromMasterInfo.EndTime = DateTime.Parse("23:59");
			// int.Parse throws if the login user ID is not numeric.
			PromMasterInfo.OperID = int.Parse(BaseService.GetLoginUserId());
			
			PromMasterInfo.CreateTime = BaseService.GetNow();
			// Only a store other than the parent is locked to its own scope. For the parent,
			// ScopeSID keeps its default.
			if (GlobalData.SID != GlobalData.SPID)
			{
				PromMasterInfo.ScopeSID = GlobalData.SID;
			}
			PromDetailList.Clear();
		}

		private void MasterProd_Click(object sender, RoutedEventArgs e)
		{
			List<productInfo> products = new List<productInfo>();
			GlobalData.ChooseProduct = new ChooseProduct(products, true);
			// The dialog fills the products list passed to it. Nothing changes unless it returns
			// true with at least one product.
			if (GlobalData.ChooseProduct.ShowDialog() != true)
			{
				return;
			}
			if (products.Count <= 0)
			{
				return;
			}
			// Each product overwrites the same fields, so if several come back, the last one wins.
			foreach (productInfo item in products)
			{
				PromMasterInfo.ProductID = item.ID;
				PromMasterInfo.ProductCode = item.Code;
				PromMasterInfo.ProductName = item.Name;
				PromMasterInfo.SpecID = item.SpecID;
			}
		}

		private void SelectProd_Click(object sender, RoutedEventArgs e)
		{
			// Type 2 promotions pick product types rather than products.
			if (PromMasterInfo.Type == 2)
			{
				ChooseProductType();
				return;
			}
			List<productInfo> products = new List<productInfo>();
			GlobalData.ChooseProduct = new ChooseProduct(products);
			if (GlobalData.ChooseProduct.ShowDialog() != true || products.Count <= 0)
			{
				return;
			}
			int seq = 1;
			foreach (productInfo product in products)
			{
				// A product with the same ID and spec already in the list is skipped, so choosing
				// it twice adds only one line.
				prodPromotionDetailInfo prodPromotionDetailInfo = PromDetailList.FirstOrDefault((prodPromotionDetailInfo c) => c.ProductID == product.ID && c.SpecID == product.SpecID);
				if (prodPromotionDetailInfo == null)
				{
					// Seq continues from the last line in the list, not the highest seq. For
					// example, lines with Seq 1, 2, 5 give the next line Seq 6. An empty list
					// starts at 1.
					if (PromDetailList.Count > 0)
					{
						seq = PromDetailList[PromDetailList.Count - 1].Seq + 1;
					}
					prodPromotionDetailInfo newDetail = new prodPromotionDetailInfo();
					newDetail.Seq = seq;
					newDetail.MasterID = PromMasterInfo.ID;
					newDetail.ProductID = product.ID;
					newDetail.Code = product.Code;
					newDetail.Name = product.Name;
					newDetail.SpecID = product.SpecID;
					newDetail.Qty = decimal.One;
					newDetail.AppUpdateFlag = 1;
					PromDetailList.Add(newDetail);
				}
			}
		}

		private void ChooseProductType()
		{
			List<typeInfo> list = new List<typeInfo>();
			ChooseType chooseType = new ChooseType(list);
			if (chooseType.ShowDialog() != true || list.Count <= 0)
			{
				return;
			}
			foreach (typeInfo type in list)
			{
				// The type ID is stored in ProductID with SpecID 0, so duplicates are matched on
				// ProductID alone. These lines get no Seq and no Qty.
				prodPromotionDetailInfo prodPromotionDetailInfo = PromDetailList.FirstOrDefault((prodPromotionDetailInfo c) => c.ProductID == type.ID);
				if (prodPromotionDetailInfo == null)
				{
					prodPromotionDetailInfo newDetail = new prodPromotionDetailInfo();
					newDetail.MasterID = PromMasterInfo.ID;
					newDetail.ProductID = type.ID;
					newDetail.Code = type.Code;
					newDetail.Name = type.Name;
					newDetail.SpecID = 0;
					newDetail.AppUpdateFlag = 1;
					PromDetailList.Add(newDetail);
				}
			}
			// Type lines appear only as tags, so the panel is rebuilt to show the new ones.
			ReloadWrapPanelForTags();
		}

		private void DeleteProd_Click(object sender, RoutedEventArgs e)
		{
			prodPromotionDetailInfo prodPromotionDetailInfo = null;
			// Type 1 deletes the grid's selected row, and any other type deletes the clicked tag.
			if (PromMasterInfo.Type == 1)
			{
				prodPromotionDetailInfo = DataGridPromDetail.SelectedItem as prodPromotionDetailInfo;
			}
			else
			{
				prodPromotionDetailInfo = this._singlePromotion;
			}
			if (prodPromotionDetailInfo == null)
			{
				CMessageBox.Show(Constants.SelectItemFirst);
				return;
			}
			// Unsaved lines (ID 0) are simply dropped. Stored lines need confirmation and are
			// marked Status 0 with flag 2 so that Save tells the server to delete them.
			if (prodPromotionDetailInfo.ID != 0)
			{
				string text = Constants.ConfirmDeleteSingle + prodPromotionDetailInfo.Name + Constants.ConfirmDeleteSingleSuffix;
				CMessageBoxResult cMessageBoxResult = CMessageBox.Show(text, Constants.Prompt, CMessageBoxButton.YesNO);
				if (cMessageBoxResult == CMessageBoxResult.No)
				{
					return;
				}
				prodPromotionDetailInfo.Status = 0;
				prodPromotionDetailInfo.AppUpdateFlag = 2;
				this.DeleteProdDetailList.Add(prodPromotionDetailInfo);
			}
			PromDetailList.Remove(prodPromotionDetailInfo);
			// Tags are rebuilt from the list, and the selection is cleared so the removed line
			// can't be deleted twice.
			if (PromMasterInfo.Type == 2)
			{
				ReloadWrapPanelForTags();
				this._singlePromotion = null;
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			// After a save-and-add, at least one promotion was saved, so closing reports true even
			// when cancelled.
			if (this._isContinuedAdd)
			{
				base.DialogResult = true;
			}
			else
			{
				base.DialogResult = false;
			}
			Close();
		}

		private void Save_Click(object sender, RoutedEventArgs e)
		{
			// The window closes only when Save returns 1. A failure leaves it open, with the
			// message already shown.
			if (Save() > 0)
			{
				base.DialogResult = true;
				Close();
			}
		}

		private void ShortCutSaveAdd_Click(object sender, RoutedEventArgs e)
		{
			if (Save() > 0)
			{
				// The form resets for a new promotion without closing. The delete list is cleared
				// so deletions already sent are not sent again.
				InitForAdd();
				PromDetailList.Clear();
				DeleteProdDetailList.Clear();
				this._isContinuedAdd = true;
			}
		}

		/// <summary>
		/// Returns 1 on success and -1 after showing the first failed check or the server error.
		/// </summary>
		private int Save()
		{
			if (PromMasterInfo.ProductID == 0)
			{
				CMessageBox.Show(Constants.AtLeastOneProduct);
				return -1;
			}
			// The offer quantity must be above 0.
			if (PromMasterInfo.Qty <= decimal.Zero)
			{
				CMessageBox.Show(Constants.OfferQtyGreatThanZero);
				return -1;
			}
			// A Type 2 promotion must use LimitType 2, and LimitType 2 needs LimitQty above 0.
			if (PromMasterInfo.Type == 2 && PromMasterInfo.LimitType != 2)
			{
				CMessageBox.Show(Constants.LowestConsumeTypeIsAmount);
				return -1;
			}
			if (PromMasterInfo.LimitType == 2 && PromMasterInfo.LimitQty <= 0)
			{
				CMessageBox.Show(Constants.LowestConsumeAmountGreatZero);
				return -1;
			}
			// The price may be 0, and only negative values are rejected.
			if (PromMasterInfo.AddPrice < decimal.Zero)
			{
				CMessageBox.Show(Constants.PromoPriceGreatThanZero);
				return -1;
			}
			if (PromDetailList.Count <= 0)
			{
				CMessageBox.Show(Constants.AtLeastOneAvailableProd);
				return -1;
			}
			foreach (prodPromotionDetailInfo promDetail in PromDetailList)
			{
				// A detail quantity is checked only for Type 1. Type 2 lines carry no quantity.
				if (promDetail.Qty <= decimal.Zero && PromMasterInfo.Type == 1)
				{
					CMessageBox.Show(Constants.PromotionProdMustNumGTZero + promDetail.Name + Constants.PromotionProdMustNumGTZeroSuffix);
					return -1;
				}
			}
			// A new master is sent with flag 1 and a fresh create time. An existing master is sent
			// with flag 3, and its operator becomes the current login user.
			if (PromMasterInfo.ID == 0)
			{
				PromMasterInfo.CreateTime = BaseService.GetNow();
				PromMasterInfo.AppUpdateFlag = 1;
			}
			else
			{
				PromMasterInfo.OperID = int.Parse(BaseService.GetLoginUserId());
				PromMasterInfo.AppUpdateFlag = 3;
			}
			List<prodPromotionMasterInfo> list = new List<prodPromotionMasterInfo>();
			list.Add(PromMasterInfo);
			string text = ClientSynRequest.UpdatePromMasterInfo(list);
			// An empty, whitespace-only or "1" response counts as success. Any other text is shown
			// as the error.
			if (!string.IsNullOrWhiteSpace(text) && text != "1")
			{
				CMessageBox.Show(Constants.UpdatePromMasterFail + text);
				return -1;
			}
			// Every detail line takes its MasterID from the master that was sent. If the request
			// fills in a new ID, new lines get it here. A new line is sent with flag 1 and a stored
			// line with flag 3; deleted stored lines follow with flag 2.
			List<prodPromotionDetailInfo> details = PromDetailList.ToList();
			foreach (prodPromotionDetailInfo item in details)
			{
				item.MasterID = list[0].ID;
				item.AppUpdateFlag = (item.ID == 0) ? 1 : 3;
			}
			details.AddRange(DeleteProdDetailList);
			text = ClientSynRequest.UpdatePromDetailInfo(details);
			if (!string.IsNullOrWhiteSpace(text) && text != "1")
			{
				CMessageBox.Show(Constants.UpdatePromDetailFail + text);
				return -1;
			}
			return 1;
		}

		private void ReloadGridForQty()
		{
			// Type 1 shows the grid and loads product lines. Other types show the tag panel and
			// load type lines. Both load into the current PromDetailList using _masterID.
			if (PromMasterInfo.Type == 1)
			{
				DataGridPromDetail.Visibility = Visibility.Visible;
				BtnSelectItem.Content = Constants.SelectPromProduct;
				BtnDeleteItem.Content = Constants.DeleteSelectProduct;
				PromotionService.GetPromDetailList(this._masterID, PromDetailList);
				DetailScroller.Visibility = Visibility.Collapsed;
			}
			else
			{
				DataGridPromDetail.Visibility = Visibility.Collapsed;
				DetailScroller.Visibility = Visibility.Visible;
				BtnSelectItem.Content = Constants.SelectPromRange;
				BtnDeleteItem.Content = Constants.DeleteSinglePromo;
				PromotionService.GetPromDetailListByType(this._masterID, PromDetailList);
				ReloadWrapPanelForTags();
			}
		}

		private void ReloadWrapPanelForTags()
		{
			// Rebuilds every tag from PromDetailList. Each tag is a UserControl using the
			// ProdPromotionTag template, and its content is the detail line itself.
			DetailWrapPanel.Children.Clear();
			foreach (prodPromotionDetailInfo promDetail in PromDetailList)
			{
				UserControl userControl = new UserControl();
				userControl.Content = promDetail;
				userControl.ContentTemplate = (DataTemplate)base.FindResource("ProdPromotionTag");
				userControl.PreviewMouseLeftButtonUp += photoItem_MouseLeftButtonUp;
				DetailWrapPanel.Children.Add(userControl);
			}
		}

		private void photoItem_MouseLeftButtonUp(object sender, RoutedEventArgs e)
		{
			// Only one tag is selected at a time: the previous tag's flag is cleared before the
			// clicked one is set.
			prodPromotionDetailInfo prodPromotionDetailInfo = (prodPromotionDetailInfo)((UserControl)sender).Content;
			if (this._singlePromotion != null)
			{
				this._singlePromotion.IsSelected = false;
			}
			prodPromotionDetailInfo.IsSelected = true;
			this._singlePromotion = prodPromotionDetailInfo;
		}

		/// <summary>
		/// Changing the promotion type switches the view and reloads the detail lines.
		/// </summary>
		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ReloadGridForQty();
		}
	}
}
