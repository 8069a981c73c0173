/*
 * Declares an internal interface whose implementers expose a read-write Translatable flag.
 */
namespace Custom.Fiscal.RUSProtocolAPI.Multilang
{
    interface ITranslatable
    {
        bool Translatable { get; set; }
    }
}
