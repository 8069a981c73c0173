/*
 * Holds one ejector table row as four integer settings, which APIGetEjectorTableRowResponse
 * returns as its Item.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIEjector
    {
        public int TicketMode
        {
            get;
            set;
        }

        public int Presentation
        {
            get; 
            set;
        }

        /// <summary>
        /// Ejection is an int here, while APIGetEjectorConfigResponse exposes Presentation and
        /// Ejection as Boolean.
        /// </summary>
        public int Ejection
        {
            get;
            set;
        }

        public int Direction
        {
            get;
            set;
        }
    }
}
