/*
 * Static wrappers around MessageBox.Show that share one fixed caption and differ in icon and
 * buttons, each returning the button the user chose.
 */
using System;
using System.Windows.Forms;

namespace Inside.Windows.Forms
{
    public static class CustomDialog
    {
        public static DialogResult ShowInformation(IWin32Window owner, string message)
        {
            return MessageBox.Show(owner, message, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowWarnings(IWin32Window owner, string message)
        {
            return MessageBox.Show(owner, message, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static DialogResult ShowError(IWin32Window owner, string message)
        {
            return MessageBox.Show(owner, message, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, string message)
        {
            return ShowQuestion(owner, message, false);
        }

        /// <summary>
        /// With podeCancelar, the buttons are Yes/No/Cancel and Cancel is the default; otherwise
        /// they are Yes/No and No is the default.
        /// </summary>
        public static DialogResult ShowQuestion(IWin32Window owner, string message, bool podeCancelar)
        {
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button2;

            if (podeCancelar)
            {
                buttons = MessageBoxButtons.YesNoCancel;
                defaultButton = MessageBoxDefaultButton.Button3;
            }

            return MessageBox.Show(owner, message, "Atenção", buttons, MessageBoxIcon.Question, defaultButton);
        }

        /// <summary>
        /// Joins the messages down the inner-exception chain with spaces, so ex must not be null;
        /// for example, A with inner B with inner C yields "A B C".
        /// </summary>
        public static DialogResult ShowDetailInformation(IWin32Window owner, Exception ex)
        {
            string message = ex.Message;

            while (ex != null)
            {
                if (ex.InnerException != null)
                    message = message + " " + ex.InnerException.Message;

                ex = ex.InnerException;
            }

            return MessageBox.Show(owner, message, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
