/*
 * Writes feed items into Outlook through its interop API, resolving each destination path from a
 * store's name down through its subfolders. ProcessNewItem finds the target with GetFolder, then
 * saves either an appointment filled from the calendar fields or a post whose HTML body AttachAll
 * rewrites while adding the attachments. Filing is serialized by locking the instance. The only
 * state is the Outlook application and an optional default path, and after Dispose every Outlook
 * call fails on the null reference.
 */
using System;
using System.Collections;
using System.IO;
using GalriNo.Helpers;
using GalriNo.InputInterface;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace GalriNo
{
    /// <summary>
    /// Files feed items in Outlook folders: a post item for a message, an appointment for a
    /// calendar item. A folder path starts at the store's name, its parts joined by "\".
    /// </summary>
    public class OutlookOutput : OutputInterface
    {
        #region Construction

        public OutlookOutput(Outlook.Application application)
        {
            _application = application;
        }

        #endregion

        #region OutputInterface Members

        public string FolderSeperator
        {
            get { return "\\"; }
        }

        /// <summary>
        /// Only one item is filed at a time per instance. Every path that doesn't throw returns
        /// true, and a missing store makes GetFolder throw ArgumentException.
        /// </summary>
        public bool ProcessNewItem(FeedItem item)
        {
            lock (this)
            {
                Outlook.MAPIFolder folder = GetFolder(item.DestinationFolder);
                if (item is CalendarItem)
                {
                    CalendarItem calendarItem = (CalendarItem)item;
                    Outlook.AppointmentItem appointment = (Outlook.AppointmentItem)folder.Items.Add(Outlook.OlItemType.olAppointmentItem);
                    appointment.Subject = item.GetCleanTitle();
                    // The appointment gets the plain Description and no attachments; only posts
                    // carry the HTML body.
                    appointment.Body = item.Description;
                    appointment.Start = calendarItem.SingleEventDateTime.StartTime;
                    appointment.End = calendarItem.SingleEventDateTime.EndTime;
                    appointment.AllDayEvent = calendarItem.SingleEventDateTime.AllDayEvent;
                    appointment.Location = calendarItem.Location;
                    appointment.ReminderSet = calendarItem.Remainder.IsSet;
                    appointment.ReminderMinutesBeforeStart = calendarItem.Remainder.MinutesBeforeStart;
                    appointment.Save();
                    return true;
                }

                Outlook.PostItem post = (Outlook.PostItem)folder.Items.Add(Outlook.OlItemType.olPostItem);
                post.Subject = item.GetCleanTitle();
                // Attachments are added before Post, so the cid: links in the body name
                // attachments on the same item.
                post.HTMLBody = AttachAll(item, post.Attachments);
                post.Post();
                return true;
            }
        }

        public void SetDefaultFolder(string defaultFolder)
        {
            _defaultFolder = defaultFolder;
        }

        /// <summary>
        /// Unless set, a GalriNo folder in the default store.
        /// </summary>
        public string GetDefaultFolder()
        {
            if (_defaultFolder == null || _defaultFolder == "")
            {
                // Outlook collections count from 1, so index 1 is the first store; with a store
                // named Mailbox the default is "Mailbox\GalriNo".
                return GetStores()[1].Name + FolderSeperator + "GalriNo";
            }
            return _defaultFolder;
        }

        /// <summary>
        /// A path is valid when it names a store and a folder in it; missing folders are created
        /// when an item is filed.
        /// </summary>
        public bool IsValidFolderForMessages(string folder)
        {
            // "Mailbox\News" splits into two parts and is valid when a store named Mailbox exists.
            // "Mailbox" alone has one part and is rejected, and null gives no parts.
            string[] parts = (folder == null) ? new string[0] : SplitPath(folder);
            return parts.Length > 1 && FindFolder(GetStores(), parts[0]) != null;
        }

        public string PickFolder()
        {
            Outlook.MAPIFolder folder = _application.Session.PickFolder();
            if (folder == null)
            {
                return null;
            }
            // Outlook folder paths begin with two backslashes; trimming them gives the store-first
            // form SplitPath expects.
            return folder.FolderPath.TrimStart('\\');
        }

        public bool IsOffline()
        {
            return _application.Session.Offline;
        }

        public void Dispose()
        {
            _application = null;
        }

        #endregion

        #region Helper Methods

        private Outlook.Folders GetStores()
        {
            return _application.Session.Folders;
        }

        private string[] SplitPath(string path)
        {
            // Empty entries are dropped, so \\Mailbox\News\ gives just Mailbox and News.
            return path.Split(FolderSeperator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }

        private static Outlook.MAPIFolder FindFolder(Outlook.Folders folders, string name)
        {
            // Returns the first folder whose name matches exactly, case included, or null when
            // none does.
            foreach (Outlook.MAPIFolder folder in folders)
            {
                if (folder.Name == name)
                {
                    return folder;
                }
            }
            return null;
        }

        /// <summary>
        /// The folder the path names; missing folders below the store are created.
        /// </summary>
        private Outlook.MAPIFolder GetFolder(string path)
        {
            // The path must hold at least a store name. Folders are then walked one level at a
            // time: for Mailbox\News\Tech with only News present, News is found and Tech is
            // created inside it.
            string[] parts = SplitPath(path);
            Outlook.MAPIFolder folder = FindFolder(GetStores(), parts[0]);
            if (folder == null)
            {
                throw new ArgumentException("No store named " + parts[0]);
            }
            for (int i = 1; i < parts.Length; i++)
            {
                Outlook.MAPIFolder child = FindFolder(folder.Folders, parts[i]);
                folder = (child != null) ? child : folder.Folders.Add(parts[i]);
            }
            return folder;
        }

        /// <summary>
        /// Attaches the item's files, each embedded image once, and returns the body with the
        /// images' links pointed at their attachments. Positions are replaced from the last to
        /// the first, so each one still holds when it is reached.
        /// </summary>
        private static string AttachAll(FeedItem item, Outlook.Attachments attachments)
        {
            string body = item.HtmlMessageBody;
            // The sort runs on a copy, so item.Attachments keeps its order; the order comes from
            // Attachment's own comparison.
            ArrayList sorted = new ArrayList(item.Attachments);
            sorted.Sort();
            // A fresh GUID-named directory keeps this call's files apart, and the finally deletes
            // it together with everything written there.
            string tempDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(tempDirectory);
            try
            {
                foreach (Attachment attachment in sorted)
                {
                    EmbeddedImageAttachment image = attachment as EmbeddedImageAttachment;
                    if (image != null)
                    {
                        // A duplicate image points its link at the attachment found by that link,
                        // which already carries the data, and adds no file of its own.
                        Attachment original = image.DuplicatedData ? item.FindAttachment(image.CurrentImgTagLink) : image;
                        // The span of the link's length starting at Position is replaced by the
                        // quoted cid: reference, so text after it shifts and only earlier
                        // positions stay valid.
                        body = body.Substring(0, image.Position) + "\"cid:" + original.FileName + "\"" + body.Substring(image.Position + image.CurrentImgTagLink.Length);
                        if (image.DuplicatedData)
                        {
                            continue;
                        }
                    }
                    string file = Path.Combine(tempDirectory, attachment.FileName);
                    File.WriteAllBytes(file, attachment.Data);
                    // olByValue stores a copy of the file in the item, so the temporary file can
                    // be deleted afterwards.
                    attachments.Add(file, Outlook.OlAttachmentType.olByValue, 1, attachment.FileName);
                }
            }
            finally
            {
                Directory.Delete(tempDirectory, true);
            }
            return body;
        }

        #endregion

        #region Private fields

        private Outlook.Application _application;
        private string _defaultFolder;

        #endregion
    }
}
