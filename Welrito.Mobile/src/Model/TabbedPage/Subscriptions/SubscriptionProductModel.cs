/*
 * Bindable view model for one purchasable subscription offer. The constructor formats the total
 * price with a month or year label. For plans longer than one month it also computes a per-month
 * price, which OriginalMicroPricePerMonth places after a struck-through original price in the HTML
 * SubPrice. Offer timing flows through RemainingTimeSpan, which picks the header text and
 * refreshes the countdown in ValidForText. A visible header hides the discount badge. Prices
 * arrive in micros and are divided by one million for display.
 */
using System;
using Prism.Mvvm;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.Model.TabbedPage.Subscriptions
{
    public class SubscriptionProductModel : BindableBase, IPurchasableProduct
    {
        /// <summary>
        /// Prices come in millionths of a currency unit, so 4990000 micros display as 4.99.
        /// </summary>
        private const double MicroMultiplier = 1000000.0;

        /// <summary>
        /// Per-month price text, set only for plans longer than one month and null otherwise.
        /// </summary>
        private readonly string _pricePerMonth;

        private string _header;

        private TimeSpan? _remainingTimeSpan;
        private string _title;
        private string _subPrice;
        private double? _discount;

        private bool _isSelected;

        public string Id { get; }

        public string PlatformId { get; }

        public long MicrosPrice { get; }

        public string CurrencyCode { get; }

        public DateTime? EndOfferDate { get; }

        public bool IsHeaderVisible => !string.IsNullOrWhiteSpace(Header);

        public string Header
        {
            get => _header;
            private set
            {
                SetProperty(ref _header, value);
                RaisePropertyChanged(nameof(IsHeaderVisible));
                RaisePropertyChanged(nameof(IsDiscountVisible));
            }
        }

        public string ValidForText
        {
            get
            {
                // The countdown shows only for a positive remaining time of at most 48 hours;
                // otherwise the text is empty.
                if (!RemainingTimeSpan.HasValue || RemainingTimeSpan.Value.TotalSeconds <= 0 || RemainingTimeSpan.Value.TotalHours > 48)
                {
                    return string.Empty;
                }

                // Whole total hours are used because TimeSpan's "hh" format wraps at 24: 30h 5m 9s
                // gives "30:05:09". Below 10 hours, "hh" adds the leading zero, so 7h 5m 9s gives
                // "07:05:09".
                var hours = ((int)RemainingTimeSpan.Value.TotalHours).ToString();
                if (RemainingTimeSpan.Value.TotalHours < 10)
                {
                    hours = RemainingTimeSpan.Value.ToString("hh");
                }

                return $"{hours}:{RemainingTimeSpan:mm\\:ss}";
            }
        }

        public TimeSpan? RemainingTimeSpan
        {
            get => _remainingTimeSpan;
            set
            {
                // Stored without SetProperty, so only Header and ValidForText notify. A null value
                // leaves the header unchanged.
                _remainingTimeSpan = value;

                if (!_remainingTimeSpan.HasValue)
                    return;

                // An expired offer, or one more than 48 hours away, gets the plain "offer ends"
                // header text. Within that window it gets the "ends in" text that pairs with the
                // countdown.
                if (_remainingTimeSpan.Value.TotalSeconds <= 0 || _remainingTimeSpan.Value.TotalHours > 48)
                {
                    Header = ResxHelper.Localize("SubscriptionPageSpecialOfferEnds");
                }
                else
                {
                    Header = ResxHelper.Localize("SubscriptionPageSpecialOfferEndsIn");
                }

                RaisePropertyChanged(nameof(ValidForText));
            }
        }

        public bool IsTitleVisible => !string.IsNullOrWhiteSpace(_title);

        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
                RaisePropertyChanged(nameof(IsTitleVisible));
            }
        }

        public string Price { get; }

        public long OriginalMicroPricePerMonth
        {
            // Write-only. SubPrice is set only when the given value differs from MicrosPrice. The
            // given value is shown struck through in units, followed by the per-month text; for
            // example, 59880000 in EUR shows "59.88 EUR" struck through.
            set
            {
                var microsPricePerMonth = value / MicroMultiplier;

                if (value == MicrosPrice)
                    return;

                SubPrice =
                    $"<p style=\"text-align: center;\"><span style=\"text-decoration: line-through;\">{microsPricePerMonth:N2} {CurrencyCode}</span><span>{_pricePerMonth}</span></p>";
            }
        }

        public bool IsSubPriceVisible => !string.IsNullOrWhiteSpace(SubPrice);

        public string SubPrice
        {
            get => _subPrice;
            private set
            {
                SetProperty(ref _subPrice, value);
                RaisePropertyChanged(nameof(IsSubPriceVisible));
            }
        }

        /// <summary>
        /// The discount badge yields to the header: whenever a header is visible, the badge is
        /// hidden.
        /// </summary>
        public bool IsDiscountVisible => !string.IsNullOrWhiteSpace(DiscountDescription) && !IsHeaderVisible;

        public double? Discount
        {
            get => _discount;
            set
            {
                _discount = value;

                // A null, zero or negative discount leaves DiscountDescription unset. A discount
                // of 20 gives the localized "off" label followed by "20%".
                if (value > 0)
                {
                    DiscountDescription = $"{ResxHelper.Localize("SpecialOfferDiscountOff")} {value}%";
                    RaisePropertyChanged(nameof(IsDiscountVisible));
                }
            }
        }

        public string DiscountDescription { get; private set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Offer variant: delegates all setup to the other constructor, then records the offer end
        /// date.
        /// </summary>
        public SubscriptionProductModel(
            string id,
            string platformId,
            long microsPrice,
            string currencyCode,
            long originalMicroPricePerMonth,
            int durationInMonths,
            DateTime endOfferDate,
            double? discount = null,
            string title = null) : this(id, platformId, microsPrice, currencyCode, originalMicroPricePerMonth, durationInMonths, discount, title)
            => EndOfferDate = endOfferDate;

        public SubscriptionProductModel(
            string id,
            string platformId,
            long microsPrice,
            string currencyCode,
            long originalMicroPricePerMonth,
            int durationInMonths,
            double? discount = null,
            string title = null)
        {
            Id = id;
            PlatformId = platformId;
            MicrosPrice = microsPrice;
            CurrencyCode = currencyCode;
            // Discount and Title go through their setters, so the discount text and the visibility
            // flags are filled.
            Discount = discount;
            Title = title;

            // This is the full price in units, used for the total Price text. For example,
            // 59880000 micros gives "59.88 EUR / " followed by the duration label.
            var microsPricePerMonth = microsPrice / MicroMultiplier;

            var durationLabel = ResxHelper.Localize("SubscriptionPageMonthLabel");
            // Only exactly 12 months gets the year label; any other duration, such as 6, keeps the
            // month label.
            if (durationInMonths == 12)
            {
                durationLabel = ResxHelper.Localize("SubscriptionPageYearLabel");
            }

            Price = $"{microsPricePerMonth:N2} {currencyCode} / {durationLabel}";

            // One-month plans stop here, leaving the per-month text and SubPrice unset.
            if (durationInMonths == 1)
                return;

            // For example, 59.88 spread over 12 months gives 4.99 per month.
            var sprice = microsPricePerMonth / durationInMonths;

            _pricePerMonth =
                $" {sprice:N2} {currencyCode} {ResxHelper.Localize("SubscriptionPagePerMonthLabel")}";

            // This must run after _pricePerMonth is set, because the setter embeds that text in
            // SubPrice.
            OriginalMicroPricePerMonth = originalMicroPricePerMonth;
        }
    }
}
