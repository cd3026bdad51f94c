/*
 * Describes one generated barcode or pack for a receiving detail, with who generated it, when and
 * with what remarks, pack and quantity counts, and copied receipt and product text.
 */
using Qtech.Qasa.BusinessEntities;
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReceiptsMaterialBarcode : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public DateTime mDate { get; set; }
        public int mReceivingDetailId { get; set; }
        public string mNumber { get; set; }
        public string mGenerateCode { get; set; }
        public string mSerialNo { get; set; }
        public string mGeneratedBy { get; set; }
        public DateTime mGeneratedDate { get; set; }
        public string mGeneratedRemarks { get; set; }
        /// <summary>
        /// Expiry and manufacture dates are nullable, so null means no date was given. mDate and
        /// mGeneratedDate instead fall back to DateTime.MinValue.
        /// </summary>
        public DateTime? mExpiryDate { get; set; }
        public DateTime? mDateManufactured { get; set; }
        public int mPackNo { get; set; }
        /// <summary>
        /// Pack, quantity, reserved and packaging counts are whole ints, unlike the decimal
        /// quantities on receipt rows. Nothing here keeps the reserved count at or below the
        /// quantity.
        /// </summary>
        public int mQuantity { get; set; }
        public int mReservedQty { get; set; }
        public int mPackaging { get; set; }
        public bool mIsBarcoded { get; set; }

        public string mGenerate { get; set; }

        public string mRrNumber { get; set; }
        public string mPoNumber { get; set; }
        public string mSupplier { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
           
        public string mUnit { get; set; }
        public string mIedNumber { get; set; }
        public int mProductId { get; set; }
        public string mPoBatchNo { get; set; }

        #endregion
    }
}
