/*
 * Drives Word entirely through reflection on COM objects, so callers hold plain object references
 * instead of interop types. A caller gets the application from CreateWordApplication, opens a file
 * with CreateWordDoc, may lock the returned document with ProtectFile, then closes the document
 * and quits the application. Every Word call goes through the private reflection helpers, which let
 * Word's errors through: CreateWordDoc turns a failed Open into null, the close methods turn a failed
 * Close or Quit into false, and a failed Protect reaches the caller of ProtectFile.
 */
using System;
using System.Reflection;
using System.IO;


namespace libdochelper
{
	public class EditRestrict
	{
		
		public EditRestrict()
		{
		}

        /// <summary>
        /// Returns null without touching Word when the file does not exist or no application is
        /// passed. It also returns null if Open itself fails. A null fileName throws on ToString.
        /// </summary>
        public object CreateWordDoc(object fileName, object wordApplication, bool isReadonly)
        {
            object result = null;
            if (File.Exists(fileName.ToString()) && wordApplication != null)
            {
                object readOnly = isReadonly;
                object visible = true;
                object missing = Missing.Value;
                object documents = GetProperty("Documents", wordApplication);
                // Documents.Open takes positional arguments: the file name is first, ReadOnly is
                // third and Visible is twelfth. Missing.Value in the other slots lets Word apply
                // its own defaults.
                try
                {
                    result = InvokeMember("Open", documents, new object[12] { 
                    fileName, 
                    missing,
                    readOnly, 
                    missing,
                    missing,
                    missing,
                    missing,
                    missing,
                    missing,
                    missing,
                    missing,
                    visible});
                }
                catch (Exception)
                {
                }
            }
            return result;
            
        }

        public object CreateWordApplication()
        {
            string excuteErrorMessage = "Failed to create word application. Check whether word installation is correct.";
            // CreateObject throws when nothing answers to the Word ProgID, which is reported with
            // the shared message.
            object officeWordApplication = null;
            try
            {
                officeWordApplication = Microsoft.VisualBasic.Interaction.CreateObject("Word.Application");
            }
            catch (Exception)
            {
            }
            if (officeWordApplication == null)
            {
                throw new Exception(excuteErrorMessage);
            }
            return officeWordApplication;
        }
        /// <summary>
        /// Returns true when a document is given and Word closes it, false otherwise.
        /// </summary>
        public bool CloseWordDoc(object wordDocument, bool canSaveChange)
        {
            bool isSuccess = false;
            if (wordDocument != null)
            {
                object changeRequest = null;
                if (canSaveChange)
                {
                    changeRequest = -1;//执行关闭文档前保存更改
                }
                else
                {
                    changeRequest = 0;//执行关闭文档前不保存更改
                }

                try
                {
                    InvokeMember("Close", wordDocument, new object[1] { changeRequest });
                    isSuccess = true;
                }
                catch (Exception)
                {
                }
            }
            return isSuccess;
        }
        /// <summary>
        /// As with CloseWordDoc, true means that an application was passed and Quit succeeded.
        /// </summary>
        public bool CloseWordApp(object wordApplication)
        {
            bool isSuccess = false;
            if (wordApplication != null)
            {
                object saveChanges = -1;//执行关闭应用程序前保存所有可用的文档（默认全部关闭）
                try
                {
                    InvokeMember("Quit", wordApplication, new object[1] { saveChanges });
                    isSuccess = true;
                }
                catch (Exception)
                {
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Returns 1 without changing anything when the document already has read-only protection,
        /// and 0 otherwise. A document with a different protection type still goes to Protect. If
        /// Word rejects that call, the error reaches the caller.
        /// </summary>
        public int ProtectFile(object wordDoc, string password)
        {
            object missing = Missing.Value;
            object Password = password;
            Microsoft.Office.Interop.Word.WdProtectionType level = Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyReading;
            if (Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyReading ==
                        (Microsoft.Office.Interop.Word.WdProtectionType)
                        GetProperty("ProtectionType", wordDoc))
            {
                return 1;
              
            }
            else
            {
                // A failure in Activate throws before Protect is attempted.
                InvokeMember("Activate", wordDoc);
                // Protect's positional arguments are type, NoReset, Password, UseIRMRestrictions
                // and EnforceStyleLock. Only the type and the password are supplied.
                InvokeMember("Protect", wordDoc, new object[5] { level, missing, Password, missing, missing });
                return 0;

            }
        }

        #region Invoke methods of word.Application
        /// <summary>
        /// Any error from the call, including a member the object lacks, reaches the caller.
        /// </summary>
        private object InvokeMember(string method, object instance, object[] parameters)
        {
            Type instanceType = instance.GetType();
            return instanceType.InvokeMember(method,
                BindingFlags.InvokeMethod, null,
                instance, parameters);
        }

        private object InvokeMember(string method, object instance)
        {
            Type instanceType = instance.GetType();
            return instanceType.InvokeMember(method,
                BindingFlags.InvokeMethod, null,
                instance, new object[] { });
        }

        /// <summary>
        /// Reads a named property with no arguments; like the InvokeMember overloads, it lets
        /// exceptions propagate.
        /// </summary>
        private object GetProperty(string propertyName, object instance)
        {
            Type instanceType = instance.GetType();
            return instanceType.InvokeMember(propertyName, BindingFlags.GetProperty, null, instance, new object[] { });
        }

        private void SetProperty(string propertyName, object instance, object value)
        {
            Type instanceType = instance.GetType();
            instanceType.InvokeMember(propertyName,
                BindingFlags.SetProperty,
                null,
                instance,
                new object[] { value });
        }
        #endregion

    }

}
