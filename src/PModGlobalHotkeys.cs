/*
 * Polls the keyboard every frame and runs the callback mapped to any key pressed that frame; the
 * only mapping toggles the game's FPS display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMod.Debug;

namespace PMod
{
    class PModGlobalHotkeys : SingletonMonoBehaviour<PModGlobalHotkeys>
    {
        public Dictionary<KeyCode, Action> hotkeyHandlers;
        private EventBus eventBus = EventBus.Instance;
        private DebugGlobalHotkeys debugGlobalHotkeys = DebugGlobalHotkeys.Instance;
        
        public PModGlobalHotkeys()
        {
            this.hotkeyHandlers = new Dictionary<KeyCode, Action>() 
            {
                { KeyCode.F10, OnF10 }
            };
        }

        public void Update()
        {
            foreach (KeyValuePair<KeyCode, Action> hotkeyHandler in this.hotkeyHandlers)
            {
                // GetKeyDown is true only on the frame the key goes down, so holding F10 toggles
                // once, not every frame.
                if (Input.GetKeyDown(hotkeyHandler.Key))
                {
                    hotkeyHandler.Value.Invoke();
                }
            }
        }

        public void OnF10()
        {
            GameDebug.canDisplayFPS = !GameDebug.canDisplayFPS;
        }
    }
}
