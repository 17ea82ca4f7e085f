/*
 * Data holders for dialog guides: a DialogGuide links a trigger type and ID to a Dialog through
 * DialogID, and a Dialog holds the lines that DialogGuideControl shows in order.
 */
using System;
using Client;
using GameServer.Model;
using GameLib.GameService;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Client
{
    public class DialogGuide
    {
        public int DialogGuideID;
        public DialogGuideTriggerType triggerType;
        public string triggerID;
        public int DialogID;
        public bool IsbackCity;
        public bool triggered;
    };

    //引导
    public class Dialog
    {
        public int dialogId;
        public BaseGameLevelDialog[] levelDialogs;
    }
    public class BaseGameLevelDialog
    {
        public int characterType;
        public int characterId;
        public string sentence;
        /// <summary>
        /// The value also names the child object ("0" or "1") that shows the speaker on that side.
        /// </summary>
        public byte LeftorRight;//0 左 1右
    }
}
