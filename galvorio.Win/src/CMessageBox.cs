using System;
using System.Windows.Forms;

using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// Static helpers that show standard dialogs with a fixed caption and icon per kind. Every
    /// overload funnels into ShowMessage, so an empty text always means no dialog and a
    /// DialogResult.None result.
    /// </summary>
    public class CMessageBox
    {
        #region Information

        #region "public static    DialogResult Show(string text, params string[] param)"

        /// <summary>
        /// Show message box with information icon and OK button.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        public static DialogResult ShowInformation(string text)
        {
            // OK is the only button, so the result is OK or, if the dialog is closed another way,
            // the value Windows Forms reports for that.
            return ShowMessage(text, "示例助手", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1,null);
        }
        /// <summary>
        /// Show message box with information icon and OK button.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        /// <param name="param">The text's parameters.</param>
        public static DialogResult ShowInformation(string text, params string[] param)
        {
            return ShowMessage(text, "示例助手", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, param);
        }
        /// <summary>
        /// Show message box with information icon and OK button.
        /// </summary>
        /// <param name="name">The one of the texts defined in the resource.</param>
        public static DialogResult ShowInformation(CMessageName name)
        {
            // The member name itself is passed as the text. ShowMessage shows text exactly as
            // given.
            return ShowMessage(name.ToString(), "示例助手", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, null);
        }
        /// <summary>
        /// Show message box with information icon and OK button.
        /// </summary>
        /// <param name="name">The one of the texts defined in the resource.</param>
        /// <param name="param">The text's parameter.</param>
        public static DialogResult ShowInformation(CMessageName name, params string[] param)
        {
            return ShowMessage(name.ToString(), "示例助手", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, param);
        }
        #endregion

        #endregion

        #region Warning

        #region "public static    DialogResult Show(string text, CSMessageBoxButtons btns, params string[] param)"

        /// <summary>
        /// Show message box with warning icon.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        /// <param name="btns">MessageBox's buttons.</param>
        public static DialogResult ShowWarning(string text, MessageBoxButtons btns)
        {
            // The first button is always the default, so for YesNo or OKCancel pressing Enter
            // picks Yes or OK.
            return ShowMessage(text, "示例助手", btns, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,null);
        }
        /// <summary>
        /// Show message box with warning icon.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        /// <param name="btns">MessageBox's buttons.</param>
        /// <param name="param">The text's parameters.</param>
        public static DialogResult ShowWarning(string text, MessageBoxButtons btns, params string[] param)
        {
            return ShowMessage(text, "示例助手", btns, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, param);
        }
        /// <summary>
        /// Show message box with warning icon.
        /// </summary>
        /// <param name="name">The one of the texts defined in the resource.</param>
        /// <param name="btns">MessageBox's buttons.</param>
        public static DialogResult ShowWarning(CMessageName name, MessageBoxButtons btns)
        {
            return ShowMessage(name.ToString(), "示例助手", btns, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,null);
        }
        /// <summary>
        /// Show message box with warning icon.
        /// </summary>
        /// <param name="name">The one of the texts defined in the resource.</param>
        /// <param name="btns">MessageBox's buttons.</param>
        /// <param name="param">The text's parameter.</param>
        public static DialogResult ShowWarning(CMessageName name, MessageBoxButtons btns, params string[] param)
        {
            return ShowMessage(name.ToString(), "示例助手", btns, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,param);
        }
        #endregion

        #endregion

        #region Question

        #region "public static    DialogResult Show(string text, CSMessageBoxButtons btns, params string[] param)"

        /// <summary>
        /// Show message box with question icon.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        /// <param name="btns">MessageBox's buttons.</param>
        public static DialogResult ShowQuestion(string text, MessageBoxButtons btns)
        {
            // As with warnings, the first button is the default, so Enter confirms the question.
            return ShowMessage(text, "示例助手", btns, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,null);
        }
        /// <summary>
        /// Show message box with question icon.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        /// <param name="btns">MessageBox's buttons.</param>
        /// <param name="param">The text's parameters.</param>
        public static DialogResult ShowQuestion(string text, MessageBoxButtons btns, params string[] param)
        {
            return ShowMessage(text, "示例助手", btns, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, param);
        }
        /// <summary>
        /// Show message box with question icon.
        /// </summary>
        /// <param name="name">The one of the texts defined in the resource.</param>
        /// <param name="btns">MessageBox's buttons.</param>
        public static DialogResult ShowQuestion(CMessageName name, MessageBoxButtons btns)
        {
            return ShowMessage(name.ToString(), "示例助手", btns, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,null);
        }
        /// <summary>
        /// Show message box with question icon.
        /// </summary>
        /// <param name="name">The one of the texts defined in the resource.</param>
        /// <param name="btns">MessageBox's buttons.</param>
        /// <param name="param">The text's parameter.</param>
        public static DialogResult ShowQuestion(CMessageName name, MessageBoxButtons btns, params string[] param)
        {
            return ShowMessage(name.ToString(), "示例助手", btns, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,param);
        }
        #endregion

        #endregion

        #region Error

        #region "public static DialogResult ShowError(Exception e)"

        /// <summary>
        /// Show message box with error icon.
        /// </summary>
        /// <param name="e">The exception whose text is displayed.</param>
        public static DialogResult ShowError(Exception e)
        {
            // No dialog for a null exception. The caller gets None, the same result an empty
            // message gives.
            if (e == null)
                return DialogResult.None;

            // CS_TITLE_ERROR.ToString() gives the member name, the same caption string the other
            // error overloads pass as a literal. Renaming the member changes only this overload's
            // caption.
            return ShowMessage(GetExpText(e), CMessageName.CS_TITLE_ERROR.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, null);
        }
        /// <summary>
        /// Show message box with error icon.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        public static DialogResult ShowError(string text)
        {
            // The literal must stay equal to the CMessageName member name so every error dialog
            // gets the same caption.
            return ShowMessage(text, "CS_TITLE_ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, null);
        }
        /// <summary>
        /// Show message box with error icon.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        /// <param name="param">The text's parameter.</param>
        public static DialogResult ShowError(string text, params string[] param)
        {
            return ShowMessage(text, "CS_TITLE_ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, param);
        }
        /// <summary>
        /// Show message box with error icon.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        /// <param name="caption">The caption of the message box.</param>
        public static DialogResult ShowError(string text, string caption)
        {
            // A null or empty caption falls back to the standard error caption.
            return ShowMessage(text, string.IsNullOrEmpty(caption) ? "CS_TITLE_ERROR" : caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, null);
        }
        /// <summary>
        /// Show message box with error icon.
        /// </summary>
        /// <param name="text">The text displayed in message box.</param>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="param">The text's parameter.</param>
        public static DialogResult ShowError(string text, string caption, params string[] param)
        {
            return ShowMessage(text, string.IsNullOrEmpty(caption) ? "CS_TITLE_ERROR" : caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, param);
        }
        /// <summary>
        /// Show message box with error icon.
        /// </summary>
        /// <param name="name">The one of the texts defined in the resource.</param>
        public static DialogResult ShowError(CMessageName name)
        {
            return ShowMessage(name.ToString(), "CS_TITLE_ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,null);
        }
        /// <summary>
        /// Show message box with error icon.
        /// </summary>
        /// <param name="name">The one of the texts defined in the resource.</param>
        /// <param name="param">The text's parameter.</param>
        public static DialogResult ShowError(CMessageName name, params string[] param)
        {
            return ShowMessage(name.ToString(), "CS_TITLE_ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, param);
        }
        /// <summary>
        /// Here the message name becomes the caption and the exception text becomes the body. A
        /// null exception gives empty text, so no dialog appears.
        /// </summary>
        public static DialogResult ShowError(CMessageName name, Exception e)
        {
            return ShowMessage(GetExpText(e), name.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResult ShowError(string caption, Exception e)
        {
            // A null exception gives empty text here as well, so no dialog appears whatever the
            // caption.
            return ShowMessage(GetExpText(e), string.IsNullOrEmpty(caption)?"CS_TITLE_ERROR":caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,null);
        }

        /// <summary>
        /// 获取Exception的相关文本
        /// </summary>
        public static string GetExpText(Exception e)
        {
            // A null exception yields the empty string, which ShowMessage treats as nothing to
            // show.
            string sTmp = "";

            if (e == null)
                return sTmp;

            // Matching is on the exact full type name, so subclasses of these exceptions do not
            // match and fall to the default branch. Moving or renaming one of these types silently
            // drops its friendly key.
            switch (e.GetType().ToString().Trim())
            {
                case "JoyPlus.Base2.JException.RecordVerConflictException":
                    sTmp = CMessageName.CS_000011.ToString();
                    break;
                case "JoyPlus.Base2.JException.RecordExistException":  
                    sTmp = CMessageName.CS_000018.ToString(); 
                    break;
                case "JoyPlus.Base2.JException.ValidateFailedException":                            
                    sTmp = CMessageName.CS_000035.ToString(); 
                    break;                        
                case "JoyPlus.Base2.JException.BaseDalException":
                    sTmp = CMessageName.CS_DATABASE_ERROR.ToString();
                    break;                        
                case "System.Data.ConstraintException":
                    sTmp = CMessageName.CS_000037.ToString();  
                    break;                        
                case "System.NullReferenceException":
                    sTmp = CMessageName.CS_000038.ToString();
                    break;   
                case "JoyPlus.Base2.JException.ConfigNotFoundException":
                    sTmp = CMessageName.CS_000039.ToString();
                    break;
                case "System.IO.FileNotFoundException":
                    sTmp = CMessageName.CS_000040.ToString();
                    break;
                default:
                    // Only one level of wrapping is unwrapped. An exception with an inner
                    // exception shows the inner message, not its own; deeper nesting is not
                    // followed.
                    sTmp = e.InnerException == null ? e.Message : e.InnerException.Message;
                    break;
            }

            return sTmp;
        }

        #endregion

        #endregion


        /// <summary>
        /// The parameters fill the text's placeholders ({0}, {1}, ...); the caption is passed to
        /// MessageBox.Show unchanged. No resource lookup happens on this path, so keys arrive as
        /// their literal strings.
        /// </summary>
        private static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,string[] param)
        {
            // Empty or null text shows no dialog and returns None. Callers that test for OK, Yes
            // or No must treat None as "no answer".
            if (string.IsNullOrEmpty(text))
                return DialogResult.None;

            string gtext = param == null || param.Length == 0 ? text : string.Format(text, param);
            string gcaption = caption;

            return MessageBox.Show(gtext, gcaption, buttons, icon, defaultButton);
        }
    }
}
