/*
 * Stand-in for the word processor's automation object "Word.Application"; there is no word
 * processor here. It holds only the members that libdochelper.EditRestrict calls by reflection and
 * works on a real .docx (a zip): the document protection is the w:documentProtection element of
 * word/settings.xml, with the password kept as a salted, iterated SHA-512 hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Microsoft.Office.Interop.Word;

namespace Word
{
    [ProgId("Word.Application")]
    public class Application
    {
        public Documents Documents { get; } = new Documents();

        public void Quit(object SaveChanges)
        {
            foreach (Document document in Documents.opened.ToList())
            {
                document.Close(SaveChanges);
            }
        }
    }

    public class Documents
    {
        internal readonly List<Document> opened = new List<Document>();

        public Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null,
            object PasswordDocument = null, object PasswordTemplate = null, object Revert = null, object WritePasswordDocument = null,
            object WritePasswordTemplate = null, object Format = null, object Encoding = null, object Visible = null)
        {
            Document document = new Document(this, FileName.ToString());
            opened.Add(document);
            return document;
        }
    }

    public class Document
    {
        private const string SettingsPart = "word/settings.xml";
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        // The w:edit value for each WdProtectionType from wdAllowOnlyRevisions (0) on.
        private static readonly string[] Edits = { "trackedChanges", "comments", "forms", "readOnly" };
        private readonly Documents documents;
        private readonly string fileName;
        private readonly XDocument settings;

        internal Document(Documents documents, string fileName)
        {
            this.documents = documents;
            this.fileName = fileName;
            using (ZipArchive zip = ZipFile.OpenRead(fileName))
            {
                ZipArchiveEntry entry = zip.GetEntry(SettingsPart);
                settings = entry == null ? new XDocument(new XElement(W + "settings")) : XDocument.Load(entry.Open());
            }
        }

        public WdProtectionType ProtectionType
        {
            get
            {
                XElement protection = settings.Root.Element(W + "documentProtection");
                string enforcement = (string)protection?.Attribute(W + "enforcement");
                return enforcement == "1" || enforcement == "true" ? (WdProtectionType)Array.IndexOf(Edits, (string)protection.Attribute(W + "edit")) : WdProtectionType.wdNoProtection;
            }
        }

        public void Activate()
        {
        }

        public void Protect(object Type, object NoReset = null, object Password = null, object UseIRMRestrictions = null, object EnforceStyleLock = null)
        {
            if (ProtectionType != WdProtectionType.wdNoProtection)
            {
                throw new InvalidOperationException("The document is already protected.");
            }
            byte[] salt = new byte[16];
            new RNGCryptoServiceProvider().GetBytes(salt);
            const int spinCount = 100000;
            settings.Root.Element(W + "documentProtection")?.Remove();
            settings.Root.AddFirst(new XElement(W + "documentProtection",
                new XAttribute(W + "edit", Edits[(int)Type]), new XAttribute(W + "enforcement", "1"),
                new XAttribute(W + "algorithmName", "SHA-512"), new XAttribute(W + "hashValue", Convert.ToBase64String(Hash(salt, Password as string ?? "", spinCount))),
                new XAttribute(W + "saltValue", Convert.ToBase64String(salt)), new XAttribute(W + "spinCount", spinCount)));
        }

        // Hashes salt and UTF-16 password, then rehashes the result with each iteration number appended.
        private static byte[] Hash(byte[] salt, string password, int spinCount)
        {
            using (SHA512 sha = SHA512.Create())
            {
                byte[] hash = sha.ComputeHash(salt.Concat(Encoding.Unicode.GetBytes(password)).ToArray());
                for (int i = 0; i < spinCount; i++)
                {
                    hash = sha.ComputeHash(hash.Concat(BitConverter.GetBytes(i)).ToArray());
                }
                return hash;
            }
        }

        // -1 (wdSaveChanges) writes the settings back into the file; any other value discards them.
        public void Close(object SaveChanges)
        {
            if (Convert.ToInt32(SaveChanges) == -1)
            {
                using (ZipArchive zip = ZipFile.Open(fileName, ZipArchiveMode.Update))
                {
                    zip.GetEntry(SettingsPart)?.Delete();
                    using (Stream stream = zip.CreateEntry(SettingsPart).Open())
                    {
                        settings.Save(stream);
                    }
                }
            }
            documents.opened.Remove(this);
        }
    }
}
