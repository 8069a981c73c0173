/*
 * Carries the receipt state after an item-level modifier: subtotal, current discount and add-on
 * amounts, and session and document numbers. The second constructor copies another response's
 * error code and description, or uses the generic error with an empty description when given null.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIItemModifierResponse : APIBaseResponse
    {
        public APIItemModifierResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIItemModifierResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public long SubtotalAmount { get; set; }
        public long CurrentDiscountAmount { get; set; }
        public long CurrentAddOnAmount { get; set; }
        public int SessionNumber { get; set; }
        public int DocumentNumber { get; set; }
    }
}
