/*
 * Holds the values of a discount being set up and reports changes through two events. Every scalar
 * setter goes through Set and both list setters through SetList; each ignores an unchanged value,
 * then raises DataChanged followed by PropertyChanged. The lists are ObservableCollections whose
 * CollectionChanged is routed to DataChanged, so adding or removing items counts as a change too.
 * The copying flag mutes DataChanged while CopyFrom runs, so a copy raises PropertyChanged per
 * changed property but DataChanged only once, at the end. IsDefault compares the current values
 * with a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using B2BAdmin.Models;

namespace B2BAdmin.ViewModels
{
    public class CreateDiscountWizardModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Carries no arguments, so subscribers learn only that something changed and must reread
        /// the model.
        /// </summary>
        public event Action DataChanged;

        /// <summary>
        /// True only inside CopyFrom's try block; the finally clears it even if a handler throws,
        /// so later edits report DataChanged again.
        /// </summary>
        private bool copying;
        private string discountName, stickerText, couponCode, campaignName;
        private DiscountType discountTypeId;
        private DiscountPriceType discountPriceTypeId;
        private DiscountUsageType discountUsageTypeId;
        private Guid priceGroupId, selectedCampaignId;
        private bool combineWithOtherDiscounts, needsCouponCode, selectAllProducts;
        private decimal couponValue, discountValue, totalPriceWhenValueInRange, percentageWhenValueInRange;
        private int validFromProductCount, validToProductCount;
        /// <summary>
        /// Both dates start at DateTime.Today, midnight of the day the instance is built; IsDefault
        /// relies on them being equal.
        /// </summary>
        private DateTime discountDurationFrom = DateTime.Today, discountDurationTo = DateTime.Today;
        private ObservableCollection<GuidNameModel> addedClients;
        private ObservableCollection<SalesItem> productList;

        public CreateDiscountWizardModel()
        {
            // Assigned through the properties, not the fields, so SetList attaches the
            // CollectionChanged handler to each collection.
            AddedClients = new ObservableCollection<GuidNameModel>();
            ProductList = new ObservableCollection<SalesItem>();
        }

        /// <summary>
        /// [Required] fails validation for null, empty or whitespace-only text; only DiscountName
        /// and StickerText carry it.
        /// </summary>
        [Required]
        public string DiscountName { get => discountName; set => Set(ref discountName, value); }
        [Required]
        public string StickerText { get => stickerText; set => Set(ref stickerText, value); }
        public DiscountType DiscountTypeId { get => discountTypeId; set => Set(ref discountTypeId, value); }
        public DiscountPriceType DiscountPriceTypeId { get => discountPriceTypeId; set => Set(ref discountPriceTypeId, value); }
        public Guid PriceGroupId { get => priceGroupId; set => Set(ref priceGroupId, value); }
        public bool CombineWithOtherDiscounts { get => combineWithOtherDiscounts; set => Set(ref combineWithOtherDiscounts, value); }
        public bool NeedsCouponCode { get => needsCouponCode; set => Set(ref needsCouponCode, value); }
        public decimal CouponValue { get => couponValue; set => Set(ref couponValue, value); }
        public string CouponCode { get => couponCode; set => Set(ref couponCode, value); }
        public int ValidFromProductCount { get => validFromProductCount; set => Set(ref validFromProductCount, value); }
        public int ValidToProductCount { get => validToProductCount; set => Set(ref validToProductCount, value); }
        public decimal TotalPriceWhenValueInRange { get => totalPriceWhenValueInRange; set => Set(ref totalPriceWhenValueInRange, value); }
        public decimal PercentageWhenValueInRange { get => percentageWhenValueInRange; set => Set(ref percentageWhenValueInRange, value); }
        public decimal DiscountValue { get => discountValue; set => Set(ref discountValue, value); }
        public DateTime DiscountDurationFrom { get => discountDurationFrom; set => Set(ref discountDurationFrom, value); }
        public DateTime DiscountDurationTo { get => discountDurationTo; set => Set(ref discountDurationTo, value); }
        public DiscountUsageType DiscountUsageTypeId { get => discountUsageTypeId; set => Set(ref discountUsageTypeId, value); }
        public bool SelectAllProducts { get => selectAllProducts; set => Set(ref selectAllProducts, value); }
        public Guid SelectedCampaignId { get => selectedCampaignId; set => Set(ref selectedCampaignId, value); }
        public string CampaignName { get => campaignName; set => Set(ref campaignName, value); }

        public ObservableCollection<GuidNameModel> AddedClients
        {
            // Never null after construction: SetList turns an assigned null into a new empty
            // collection.
            get => addedClients;
            set => SetList(ref addedClients, value);
        }

        public ObservableCollection<SalesItem> ProductList
        {
            get => productList;
            set => SetList(ref productList, value);
        }

        // Copies every value of source into this instance; the lists are refilled in place so
        // components holding them keep the same instances. A null source resets to defaults.
        public void CopyFrom(CreateDiscountWizardModel source)
        {
            // A null source becomes a fresh instance, so every value returns to its default, the
            // dates become today and both lists are emptied.
            source ??= new CreateDiscountWizardModel();
            copying = true;
            try
            {
                // Still raises PropertyChanged for each property whose value differs, since Set
                // mutes only DataChanged while copying.
                DiscountName = source.DiscountName;
                StickerText = source.StickerText;
                DiscountTypeId = source.DiscountTypeId;
                DiscountPriceTypeId = source.DiscountPriceTypeId;
                PriceGroupId = source.PriceGroupId;
                CombineWithOtherDiscounts = source.CombineWithOtherDiscounts;
                NeedsCouponCode = source.NeedsCouponCode;
                CouponValue = source.CouponValue;
                CouponCode = source.CouponCode;
                ValidFromProductCount = source.ValidFromProductCount;
                ValidToProductCount = source.ValidToProductCount;
                TotalPriceWhenValueInRange = source.TotalPriceWhenValueInRange;
                PercentageWhenValueInRange = source.PercentageWhenValueInRange;
                DiscountValue = source.DiscountValue;
                DiscountDurationFrom = source.DiscountDurationFrom;
                DiscountDurationTo = source.DiscountDurationTo;
                DiscountUsageTypeId = source.DiscountUsageTypeId;
                SelectAllProducts = source.SelectAllProducts;
                SelectedCampaignId = source.SelectedCampaignId;
                CampaignName = source.CampaignName;
                // The Clear and Add calls raise CollectionChanged, which OnCollectionChanged
                // ignores while copying is true; the items themselves are the same objects as in
                // source.
                Refill(AddedClients, source.AddedClients);
                Refill(ProductList, source.ProductList);
            }
            finally
            {
                copying = false;
            }
            // Reached only if every assignment succeeded; if a handler threw, the exception leaves
            // CopyFrom before this line and DataChanged is not raised.
            DataChanged?.Invoke();
        }

        // True while nothing differs from a freshly created model; the two dates start on the day
        // the model was made, so they count as untouched while they are still equal.
        public bool IsDefault()
        {
            // Fresh instance used only as the reference for default values; its own dates are
            // never compared.
            var d = new CreateDiscountWizardModel();
            // Example: a model built yesterday and left alone still has From equal to To, so it
            // counts as default; a CouponCode of "" counts as unset just like null.
            return string.IsNullOrEmpty(DiscountName) && string.IsNullOrEmpty(StickerText)
                && DiscountTypeId == d.DiscountTypeId && DiscountPriceTypeId == d.DiscountPriceTypeId
                && PriceGroupId == d.PriceGroupId && CombineWithOtherDiscounts == d.CombineWithOtherDiscounts
                && NeedsCouponCode == d.NeedsCouponCode && CouponValue == d.CouponValue
                && string.IsNullOrEmpty(CouponCode) && ValidFromProductCount == d.ValidFromProductCount
                && ValidToProductCount == d.ValidToProductCount
                && TotalPriceWhenValueInRange == d.TotalPriceWhenValueInRange
                && PercentageWhenValueInRange == d.PercentageWhenValueInRange && DiscountValue == d.DiscountValue
                && DiscountDurationFrom == DiscountDurationTo
                && DiscountUsageTypeId == d.DiscountUsageTypeId && SelectAllProducts == d.SelectAllProducts
                && SelectedCampaignId == d.SelectedCampaignId && string.IsNullOrEmpty(CampaignName)
                && (AddedClients == null || AddedClients.Count == 0)
                && (ProductList == null || ProductList.Count == 0);
        }

        /// <summary>
        /// Clears first and then adds one item at a time, so observers see a reset followed by one
        /// add per item; null items leaves the target empty.
        /// </summary>
        private static void Refill<T>(ObservableCollection<T> target, IEnumerable<T> items)
        {
            target.Clear();
            foreach (var item in (items ?? Enumerable.Empty<T>()).ToList())
                target.Add(item);
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            // EqualityComparer compares strings and Guids by value, so assigning an equal value
            // raises no event at all.
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            // DataChanged goes first so the handlers of PropertyChanged get the last word.
            if (!copying) DataChanged?.Invoke();
            // CallerMemberName fills name with the calling property, for example "DiscountName"
            // when that setter runs.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void SetList<T>(ref ObservableCollection<T> field, ObservableCollection<T> value, [CallerMemberName] string name = null)
        {
            // Because null becomes a new instance, assigning null always counts as a change, even
            // when the current list is already empty.
            value ??= new ObservableCollection<T>();
            // Reassigning the same instance does nothing, which also keeps the handler from being
            // attached twice.
            if (ReferenceEquals(field, value)) return;
            // Detaching the old collection stops its later changes from raising DataChanged on
            // this model.
            if (field != null) field.CollectionChanged -= OnCollectionChanged;
            field = value;
            field.CollectionChanged += OnCollectionChanged;
            if (!copying) DataChanged?.Invoke();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Fires for adds, removes, replacements, moves and resets of the current lists, but
            // not for property changes inside an item.
            if (!copying) DataChanged?.Invoke();
        }
    }
}
