/*
 * Issuance header: a number, a date, and department, issuer and RSM references by int id.
 * Display-only names are filled separately. Detail lines are held both as a collection pair and as
 * a plain List.
 */
using System;
using System.Collections.Generic;
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class Issuance : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public string mNumber { get; set; }
        public DateTime mDate { get; set; }
        public int mDepartmentId { get; set; }
        public int mRsmId { get; set; }
        public int mIssuedById { get; set; }
        public bool mPost { get; set; }
        public string mIssuanceType { get; set; }
        public bool mIsInventory { get; set; }

        //extra fields for display
        public string mIssuedByName { get; set; }
        public string mDepartmentByName { get; set; }
        public string mRsmNumber { get; set; }
        public string mUserFullName { get; set; }

        public IssuanceDetailCollection mIssuanceDetailCollection { get; set; }
        public IssuanceDetailCollection mDeletedIssuanceDetailCollection { get; set; }

        /// <summary>
        /// Details is independent of mIssuanceDetailCollection; the class never syncs them and both
        /// stay null until assigned, so callers must know which one a given path fills.
        /// </summary>
        public List<IssuanceDetail> Details { get; set; }
        public string mRemarks { get; set; }

    } //end of Issuance
}
