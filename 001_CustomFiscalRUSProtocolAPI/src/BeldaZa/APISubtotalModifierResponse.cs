/*
 * Mirrors APIItemModifierResponse field for field: subtotal, current discount and add-on amounts
 * as longs, and session and document numbers as ints. Errors are copied through the second
 * constructor, or set to the generic error on null.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APISubtotalModifierResponse : APIBaseResponse
    {
        public APISubtotalModifierResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APISubtotalModifierResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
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
