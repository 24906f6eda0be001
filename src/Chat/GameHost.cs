using System;
using System.Collections.Generic;
using App;
using App.Avatars;
using LANRAREL;

namespace Chat
{
    /// <summary>
    /// The local player's own social state as the server tells it: lover changes, the lover's name,
    /// the former names, the rename and the photo upload. Controllers subscribe to its events.
    /// </summary>
    public class GameHost
    {
        private const string Tag = "GameHost";

        private static GameHost instance;

        private readonly List<string> formerNames = new List<string>();

        /// <summary>A lover of the player's team changed: the role and whether it was added.</summary>
        public event Action<long, bool> TeamLoverChanged;
        /// <summary>The player's own lover changed: the role and whether it was added.</summary>
        public event Action<long, bool> LoverChanged;
        /// <summary>The lover's name is known.</summary>
        public event Action LoverNameReceived;
        /// <summary>The list of former names is known.</summary>
        public event Action FormerNamesReceived;
        /// <summary>A rename is to be paid.</summary>
        public event Action RenameRequested;
        /// <summary>A former name was updated.</summary>
        public event Action FormerNameUpdated;
        /// <summary>The rename succeeded: the new name.</summary>
        public event Action<string> Renamed;
        /// <summary>Whether the player has former names to show.</summary>
        public event Action<bool> FormerNamesAvailable;
        /// <summary>The game information that an upload of the player's photo carries.</summary>
        public event Action<string> PhotoUploadStarted;

        public static GameHost GetInstance()
        {
            if (instance == null)
            {
                instance = new GameHost();
            }
            return instance;
        }

        /// <summary>
        /// The former names of the role last asked for, oldest first.
        /// </summary>
        public List<string> FormerNames
        {
            get { return formerNames; }
        }

        private void Listen()
        {
            MessageDispatcher.AddCommandHandler(Tag, ModifyName_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnModifyName);
            MessageDispatcher.AddCommandHandler(Tag, GetFormerName_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnFormerNames);
        }

        /// <summary>
        /// A rename asked for: the listeners of RenameRequested check that it can be paid and open the rename.
        /// </summary>
        public void RequestRename()
        {
            if (RenameRequested != null)
            {
                RenameRequested();
            }
        }

        /// <summary>
        /// Asks the server to rename the player's role; Renamed tells the new name once done.
        /// </summary>
        public void ModifyName(string name)
        {
            Listen();
            CommandSender.Send(new ModifyName { name = new LANRAREL.Common.Octets(name) });
        }

        /// <summary>
        /// Asks for a role's former names; FormerNamesAvailable tells whether there are any and FormerNamesReceived that the list is
        /// known.
        /// </summary>
        public void GetFormerNames(long roleId)
        {
            Listen();
            CommandSender.Send(new GetFormerName { roleid = roleId });
        }

        /// <summary>
        /// The rename's answer: the new name, or the server's error.
        /// </summary>
        private bool OnModifyName(Command c)
        {
            ModifyName_Re answer = (ModifyName_Re)c;
            if (answer.retcode != 0)
            {
                MessageBoxService.ShowError(answer.retcode);
            }
            else
            {
                LocalPlayer.GetInstance().SetPlayerName(answer.name.getString());
                if (Renamed != null)
                {
                    Renamed(answer.name.getString());
                }
                if (FormerNamesAvailable != null)
                {
                    FormerNamesAvailable(true);
                }
            }
            return false;
        }

        private bool OnFormerNames(Command c)
        {
            GetFormerName_Re answer = (GetFormerName_Re)c;
            formerNames.Clear();
            foreach (LANRAREL.Common.Octets name in answer.names)
            {
                formerNames.Add(name.getString());
            }
            if (FormerNamesAvailable != null)
            {
                FormerNamesAvailable(formerNames.Count > 0);
            }
            if (FormerNamesReceived != null)
            {
                FormerNamesReceived();
            }
            return false;
        }

        /// <summary>
        /// Starts the upload of a role's photo: the listeners of PhotoUploadStarted get the game information that
        /// the upload carries (the server and the role).
        /// </summary>
        public void StartPhotoUpload(long roleId)
        {
            if (PhotoUploadStarted != null)
            {
                PhotoUploadStarted("server=" + Game.Instance.CurServerId + "&roleid=" + roleId);
            }
        }
    }
}
