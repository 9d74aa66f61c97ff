using System;
using System.Linq;
using System.Windows.Forms;

namespace SysControl.Utils
{
    public static class Masks
    {
        /// <summary>
        /// Money mask: the digits typed are read as cents, so typing 5, 0, 0, 0 gives "50,00".
        /// The caret is kept at the end.
        /// </summary>
        public static void Dinheiro(TextBox textBox)
        {
            var digitos = new string(textBox.Text.Where(char.IsDigit).ToArray());
            var valor = digitos.Length > 0 ? Convert.ToDecimal(digitos) / 100 : 0M;

            textBox.Text = valor.ToString("N2");
            textBox.SelectionStart = textBox.Text.Length;
        }
    }
}
