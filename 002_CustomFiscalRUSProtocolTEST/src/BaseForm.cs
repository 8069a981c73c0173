/*
 * Declares an empty Form subclass that adds no members or behaviour.
 */
using System.Windows.Forms;

namespace Custom.Fiscal.RUSProtocolTEST.Multilang
{
    public class BaseForm : Form
    {
    }
}
