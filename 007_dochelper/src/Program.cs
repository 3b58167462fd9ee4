/*
 * Checks three arguments (source path, target path, password), copies the source, then drives the
 * word processor through libdochelper.EditRestrict: create the application, open the copy, protect
 * it, and close the document before the application. The argument and file checks return their
 * codes before anything is copied; later failures, a failed save on close among them, map to codes
 * 3, 4 or 5.
 */
using System;
using System.Linq;
using System.IO;

namespace dochelper
{
    class Program
    {
        private const int SOURCE_FILE_NOT_EXIST = 1;
        private const int DEST_FILE_ALREADY_EXIST = 2;
        private const int WORD_NOT_INSTALLED = 3;
        private const int SOURCE_FILE_ALREADY_PROTECTED = 4;
        private const int CANNOT_PROTECT_OTHER_REASON = 5;
        private const int ARGUMENT_LACK = 6;
        static int Main(string[] args)
        {
            int retValue = 0;
            object app = null;
            object doc = null;
            libdochelper.EditRestrict editRestrict = null;
            string destFilePath = null;
            // Arguments are positional: source, destination, password; extra ones are ignored.
            if (3 > args.Length)
            {
                return ARGUMENT_LACK;
            }
            if (!File.Exists(args[0]))
            {
                return SOURCE_FILE_NOT_EXIST;
            }
            if (File.Exists(args[1]))
            {
                return DEST_FILE_ALREADY_EXIST;
            }
            destFilePath = args[1];
            // A bare file name is made absolute against the current directory, e.g. "out.docx"
            // becomes "<cwd>/out.docx", so the word processor does not resolve it against its own
            // directory.
            if (!args[1].Contains('\\') && !args[1].Contains('/'))
            {
                string currentDir = Directory.GetCurrentDirectory();
                destFilePath = currentDir + "/" + destFilePath;
            }

            File.Copy(args[0], destFilePath);
            editRestrict = new libdochelper.EditRestrict();
            if (null == app)
            {
                try
                {
                    app = editRestrict.CreateWordApplication();
                }
                catch (Exception)
                {
                    return WORD_NOT_INSTALLED;
                }
            }
            if (null != doc)
            {
                editRestrict.CloseWordDoc(doc, true);
            }
            doc = editRestrict.CreateWordDoc(destFilePath, app, false);
            // Without a document there is nothing to protect, so the application is closed before
            // exiting.
            if (null == doc)
            {
                if (null != app)
                {
                    editRestrict.CloseWordApp(app);
                }
                return CANNOT_PROTECT_OTHER_REASON;
            }
            try
            {
                // A ProtectFile result of 1 is reported as code 4; any other result keeps 0.
                if (1 == editRestrict.ProtectFile(doc, args[2]))
                {
                    retValue = SOURCE_FILE_ALREADY_PROTECTED;
                }
            }
            catch (Exception)
            {
                retValue = CANNOT_PROTECT_OTHER_REASON;
            }
            // The document is closed before the application that owns it; a failed save means
            // the protection is not in the file.
            if (null != doc && !editRestrict.CloseWordDoc(doc, true))
            {
                retValue = CANNOT_PROTECT_OTHER_REASON;
            }
            if (null != app)
            {
                editRestrict.CloseWordApp(app);
            }
            return retValue;
        }
    }
}
