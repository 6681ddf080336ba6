 /*
  * Sends a Message through the Simple MAPI function MAPISendMail, which hands it to the system's
  * mail client. Send copies the subject and body into a MapiMessage and builds the recipient and
  * attachment descriptors as arrays in unmanaged memory that the message points to. The finally
  * block destroys the strings marshalled into those arrays and frees them, whether or not the call
  * succeeds. ShowUI and ParentWnd come from the base class and decide whether a dialog is shown
  * and which window owns it.
  */
 using System;
 using System.Runtime.InteropServices;

 namespace SyvaBex.Common.Email
 {
    public class MAPI : MailEngine
    {
        public const int MAPI_ORIG = 0; // The messaging user is the message originator
        public const int MAPI_TO = 1; // The message recipient is a primary recipient
        public const int MAPI_CC = 2; // The message recipient is being copied on the message
        public const int MAPI_BCC = 3; // The message recipient is blind-copied on the message

        public const int MAPI_LOGON_UI = 0x00000001;       /* Display logon UI as necessary */
        public const int MAPI_PASSWORD_UI = 0x00020000;
        public const int MAPI_NEW_SESSION = 0x00000002;        /* Always start a new session */
        public const int MAPI_FORCE_DOWNLOAD = 0x00001000;
        public const int MAPI_EXTENDED = 0x00000020;
        public const int MAPI_DIALOG = 0x00000008;
        
        /// <summary>
        /// Field order, types and ANSI strings must stay as they are, because the native function
        /// reads these structures by position and expects single-byte strings in the system code
        /// page.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
       public struct MapiMessage
       {
           public int ulReserved;
           public string lpszSubject;
           public string lpszNoteText;
           public string lpszMessageType;
           public string lpszDateReceived;
           public string lpszConversationID;
           public int flFlags;
           public IntPtr lpOriginator;
           public int nRecipCount;
           public IntPtr lpRecips;
           public int nFileCount;
           public IntPtr lpFiles;
       }
       
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
       public struct MapiFileDesc
       {
           public int ulReserved;
           public int lpFlags;
           public int nPosition;
           public string lpszPathName;
           public string lpszFileName;
           public IntPtr lpFileType;
       }
 
       [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
       public struct MapiRecipDesc
       {
            public int ulReserved;
            public int ulRecipClass; // Recipient class: 0 - Orig, 1 - To, 2 - Cc, 3 - Bcc
            public string lpszName;
            public string lpszAddress;
            public int ulEIDSize;
            public IntPtr lpEntryID;
       }     
       
  [DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
  public static extern int MAPISendMail(IntPtr hSession, int ulUIParam, ref MapiMessage lpMessage, int flags, int reserved);
  
  public override void Send(Message message)
  {
   if (message == null)
    throw new ArgumentNullException("message");
  
      MapiMessage msg = new MapiMessage();

      // Top-level message
         msg.ulReserved = 0;
         msg.lpszSubject = message.Subject;
         msg.lpszNoteText = message.Body;
         msg.lpszMessageType = null;
         msg.lpszDateReceived = null;
         msg.lpszConversationID = null;
         msg.flFlags = 0;
  
  
      msg.nRecipCount = message.Recipients.Count;
      msg.nFileCount = message.Attachments.Count;
  
     // No session handle is passed, so MAPI_LOGON_UI lets MAPI ask for a logon when needed, and
     // MAPI_NEW_SESSION keeps this call from reusing an existing session.
     int flags = MAPI_LOGON_UI | MAPI_NEW_SESSION;
     if (ShowUI)
      flags |= MAPI_DIALOG;
  

        // Recipients
         if (message.Recipients.Count > 0)
         {
             // Recipient r lives at lpRecips plus r times this size; if the structure were 24
             // bytes, the third recipient would start 48 bytes in.
             int size = Marshal.SizeOf(typeof(MapiRecipDesc));
             int sizeTotal = size * message.Recipients.Count;
             msg.lpRecips = Marshal.AllocHGlobal(sizeTotal);
             for (int r = 0; r < message.Recipients.Count; r++)
             {
                 MapiRecipDesc recipDesc = new MapiRecipDesc();
                 recipDesc.ulReserved = 0;
                 // The enum's numeric value is passed on unchanged, so it must equal MAPI_TO,
                 // MAPI_CC or MAPI_BCC for the recipient class to be right.
                 recipDesc.ulRecipClass = (int)message.Recipients[r].Type;
                 recipDesc.lpszName = message.Recipients[r].Address;
                 recipDesc.ulEIDSize = 0;
                 recipDesc.lpEntryID = IntPtr.Zero;
                 IntPtr ptr = IntPtr.Add(msg.lpRecips, r * size);
                 // fDeleteOld is false because the new block holds no earlier structure; the
                 // strings marshalled here are destroyed in the finally block.
                 Marshal.StructureToPtr(recipDesc, ptr, false);
             }
         }
         else
         {
             // With no recipients, the dialog flag is set even when ShowUI is false, so the
             // compose window opens with nobody addressed.
             if (!ShowUI)
                 flags |= MAPI_DIALOG;
             msg.lpRecips = IntPtr.Zero;
         }
         
      // Attachments
         if (message.Attachments.Count > 0)
         {
             int size = Marshal.SizeOf(typeof(MapiFileDesc));
             int sizeTotal = size * message.Attachments.Count;
             msg.lpFiles = Marshal.AllocHGlobal(sizeTotal);
    
             for (int a = 0; a < message.Attachments.Count; a++)
             {
              MapiFileDesc fileDesc = new MapiFileDesc();
              fileDesc.ulReserved = 0;
               fileDesc.lpFlags = 0;
                 // A position of -1 tells MAPI not to place the attachment at any character
                 // position in the body text.
                 fileDesc.nPosition = -1;
                 fileDesc.lpszFileName = message.Attachments[ a].FileName;
                 fileDesc.lpszPathName = message.Attachments[ a].FullPath;
                 fileDesc.lpFileType = IntPtr.Zero;
                 IntPtr ptr = IntPtr.Add(msg.lpFiles, a * size);
                 Marshal.StructureToPtr(fileDesc, ptr, false);
             }
         }
         else
         {
             msg.lpFiles = IntPtr.Zero;
         }

         try
         {
             int error = MAPISendMail(IntPtr.Zero, ParentWnd.ToInt32(), ref msg, flags, 0);
             // Zero is success and one is the user cancelling, so only larger codes raise an
             // exception, and a cancelled send returns normally.
             if (error > 1)
                 throw new Exception("Failed to send e-mail.");
         }
         finally
         {
           // DestroyStructure must run before FreeHGlobal, since it frees the strings
           // StructureToPtr allocated for each element while the block holding their pointers is
           // still valid.
           if (msg.lpRecips != IntPtr.Zero)
           {
              for (int r = 0; r < msg.nRecipCount; r++)
                  Marshal.DestroyStructure(IntPtr.Add(msg.lpRecips, r * Marshal.SizeOf(typeof(MapiRecipDesc))),
                      typeof(MapiRecipDesc));
              Marshal.FreeHGlobal(msg.lpRecips);
           }
        
          if (msg.lpFiles != IntPtr.Zero)
          {
              for (int a = 0; a < msg.nFileCount; a++)
                  Marshal.DestroyStructure(IntPtr.Add(msg.lpFiles, a * Marshal.SizeOf(typeof(MapiFileDesc))),
                      typeof(MapiFileDesc));
              Marshal.FreeHGlobal(msg.lpFiles);
          }
         }
      }

    public MAPI()
    {
    }
    }
 }
