/*
 * Routes typed game events from emitters to registered callbacks. Each payload type has its own
 * event enum and its own EventBusHandlers registry, and the overloaded On and Emit pairs pick the
 * registry by the enum type of the event argument. On stores a labelled callback with a priority
 * and keeps each event's list sorted so higher priorities run first. Emit runs every callback
 * registered for that event value with the payload, logging and swallowing any exception so later
 * callbacks still run.
 */
using System;
using System.Collections.Generic;
using PMod.Debug;
using PMod.Save;

namespace PMod
{
    public class EventBus : SingletonMonoBehaviour<EventBus>
    {
        /// <summary>
        /// Placeholder payload for events that carry no data, since every registry needs a payload
        /// type; VALUE is the only value ever passed.
        /// </summary>
        enum VOID { VALUE }

        private EventBusHandlers<VOID_EVENT, VOID> voidHandlers;
        private EventBusHandlers<STARTS_MOVER_EVENT, StartsMover> startsMoverHandlers;
        private EventBusHandlers<STAR_KIND_EVENT, StartsMover.STAR_KIND> starKindHandlers;
        private EventBusHandlers<EARCH_OBJECT_EVENT, EarchObject> earchObjectHandlers;
        private EventBusHandlers<RUN_ID_EVENT, RunID> runIdHandlers;
        private EventBusHandlers<PROP_EVENT, AttachableProp> propHandlers;
        private EventBusHandlers<GAME_INPUT_EVENT, AnalogInput> gameInputHandlers;
        private EventBusHandlers<MOD_OPTIONS_EVENT, ModOptionsSaveData> modOptionsHandlers;
        private EventBusHandlers<PAUSE_MENU_EVENT, PauseMenu> pauseMenuHandlers;
        private EventBusHandlers<STRING_EVENT, StringEventData> stringHandlers;

        /// <summary>
        /// One registered callback; its label appears only in the error message Emit logs, where it
        /// identifies which callback failed.
        /// </summary>
        private class Handler<T> : IComparable<Handler<T>>
        {
            public string label;
            public int priority;
            public Action<T> action;

            public Handler(string label, Action<T> action, int priority)
            {
                this.label = label;
                this.action = action;
                this.priority = priority;
            }
            
            public void Call(T payload) {
                this.action.Invoke(payload);
            }

            public int CompareTo(Handler<T> other)
            {
                // Higher priority sorts first, so handlers run in descending priority. CompareTo
                // rather than a subtraction, which overflows for priorities far apart.
                return other.priority.CompareTo(this.priority);
            }
        }

        /// <summary>
        /// Registry for one event family: E is the event enum and T the payload every callback in
        /// that family receives. A list for an event value is created on the first AddHandler for
        /// it.
        /// </summary>
        private class EventBusHandlers<E, T>
        {
            private Dictionary<E, List<Handler<T>>> handlers = new Dictionary<E, List<Handler<T>>>();

            /// <summary>
            /// Registering the same action twice adds two entries, and both run on each Emit.
            /// </summary>
            public void AddHandler(E eventType, string label, int priority, Action<T> action)
            {
                if (!this.handlers.ContainsKey(eventType)) 
                {
                    this.handlers.Add(eventType, new List<Handler<T>>());
                }
                List<Handler<T>> handlers = this.handlers[eventType];
                handlers.Add(new Handler<T>(label, action, priority));
                // Sorting after every add keeps the list in descending priority, e.g. priorities
                // 0, 10, 5 added in that order run as 10, 5, 0. List.Sort is not stable, so
                // callbacks with equal priority have no guaranteed order relative to when they
                // were added.
                handlers.Sort();
            }

            /// <summary>
            /// Removes only the first entry whose delegate equals action (same method and target)
            /// and returns true; returns false when the event has no list or nothing matches.
            /// Removal does not reorder, so the list stays sorted.
            /// </summary>
            public bool RemoveHandler(E eventType, Action<T> action)
            {
                if (!this.handlers.ContainsKey(eventType))
                {
                    return false;
                }

                List<Handler<T>> handlers = this.handlers[eventType];
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (handlers[i].action == action)
                    {
                        handlers.RemoveAt(i);
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// An event value with no registered callbacks is ignored.
            /// </summary>
            public void Emit(E eventType, T payload)
            {
                if (this.handlers.ContainsKey(eventType))
                {
                    // A copy, so that a handler may add or remove handlers for the same event;
                    // those changes take effect from the next Emit.
                    foreach (Handler<T> handler in this.handlers[eventType].ToArray())
                    {
                        // A throwing callback is logged with its label and event value and then
                        // skipped, so the callbacks after it still receive the payload and the
                        // emitter never sees the exception.
                        try 
                        {
                            handler.Call(payload);
                        } 
                        catch (Exception e)
                        {
                            string errorMsg = string.Join("\n", new []{
                                "====================================",
                                "uncaught EventBus handler exception:",
                                $"handler label: {handler.label}",
                                $"event type: {eventType}",
                                $"stack trace:\n\n {e}",
                                "===================================="
                            });
                            DebugUtil.DebugLog(errorMsg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one empty registry per event family, so every On and Emit overload has a target
        /// from construction onward.
        /// </summary>
        public EventBus()
        {
            this.voidHandlers = new EventBusHandlers<VOID_EVENT, VOID>();
		    this.startsMoverHandlers = new EventBusHandlers<STARTS_MOVER_EVENT, StartsMover>();
		    this.starKindHandlers = new EventBusHandlers<STAR_KIND_EVENT, StartsMover.STAR_KIND>();
		    this.earchObjectHandlers = new EventBusHandlers<EARCH_OBJECT_EVENT, EarchObject>();
		    this.runIdHandlers = new EventBusHandlers<RUN_ID_EVENT, RunID>();
		    this.propHandlers = new EventBusHandlers<PROP_EVENT, AttachableProp>();
            this.gameInputHandlers = new EventBusHandlers<GAME_INPUT_EVENT, AnalogInput>();
            this.modOptionsHandlers = new EventBusHandlers<MOD_OPTIONS_EVENT, ModOptionsSaveData>();
            this.pauseMenuHandlers = new EventBusHandlers<PAUSE_MENU_EVENT, PauseMenu>();
            this.stringHandlers = new EventBusHandlers<STRING_EVENT, StringEventData>();
        }
        
        /// <summary>
        /// Void events send the placeholder value, which their callbacks never see.
        /// </summary>
        public void Emit(VOID_EVENT eventType) { this.voidHandlers.Emit(eventType, VOID.VALUE); }
        /// <summary>
        /// The parameterless callback is wrapped in a new lambda, so the delegate stored in the
        /// registry is never the one the caller passed, and a RemoveHandler lookup by the caller's
        /// delegate would not match it.
        /// </summary>
        public void On(VOID_EVENT eventType, string label, int priority, Action handler) { 
            this.voidHandlers.AddHandler(eventType, label, priority, (v) => handler()); }
        
        /// <summary>
        /// Each typed pair forwards straight to its registry. The overload is chosen at compile
        /// time from the enum type of eventType, so an event enum fixes which payload type its
        /// callbacks take.
        /// </summary>
        public void Emit(STARTS_MOVER_EVENT eventType, StartsMover payload) { this.startsMoverHandlers.Emit(eventType, payload); }
        public void On(STARTS_MOVER_EVENT eventType, string label, int priority, Action<StartsMover> handler) { 
            this.startsMoverHandlers.AddHandler(eventType, label, priority, handler); }
        
        public void Emit(STAR_KIND_EVENT eventType, StartsMover.STAR_KIND payload) { this.starKindHandlers.Emit(eventType, payload); }
        public void On(STAR_KIND_EVENT eventType, string label, int priority, Action<StartsMover.STAR_KIND> handler) { 
            this.starKindHandlers.AddHandler(eventType, label, priority, handler); }
        
        public void Emit(EARCH_OBJECT_EVENT eventType, EarchObject payload) { this.earchObjectHandlers.Emit(eventType, payload); }
        public void On(EARCH_OBJECT_EVENT eventType, string label, int priority, Action<EarchObject> handler) { 
            this.earchObjectHandlers.AddHandler(eventType, label, priority, handler); }
        
        public void Emit(RUN_ID_EVENT eventType, RunID payload) { this.runIdHandlers.Emit(eventType, payload); }
        public void On(RUN_ID_EVENT eventType, string label, int priority, Action<RunID> handler) { 
            this.runIdHandlers.AddHandler(eventType, label, priority, handler); }
        
        public void Emit(PROP_EVENT eventType, AttachableProp payload) { this.propHandlers.Emit(eventType, payload); }
        public void On(PROP_EVENT eventType, string label, int priority, Action<AttachableProp> handler) { 
            this.propHandlers.AddHandler(eventType, label, priority, handler); }
        
        public void Emit(GAME_INPUT_EVENT eventType, AnalogInput payload) { this.gameInputHandlers.Emit(eventType, payload); }
        public void On(GAME_INPUT_EVENT eventType, string label, int priority, Action<AnalogInput> handler) { 
            this.gameInputHandlers.AddHandler(eventType, label, priority, handler); }
        
        public void Emit(MOD_OPTIONS_EVENT eventType, ModOptionsSaveData payload) { this.modOptionsHandlers.Emit(eventType, payload); }
        public void On(MOD_OPTIONS_EVENT eventType, string label, int priority, Action<ModOptionsSaveData> handler) { 
            this.modOptionsHandlers.AddHandler(eventType, label, priority, handler); }
        
        public void Emit(PAUSE_MENU_EVENT eventType, PauseMenu payload) { this.pauseMenuHandlers.Emit(eventType, payload); }
        public void On(PAUSE_MENU_EVENT eventType, string label, int priority, Action<PauseMenu> handler) { 
            this.pauseMenuHandlers.AddHandler(eventType, label, priority, handler); }
        
        public void Emit(STRING_EVENT eventType, StringEventData payload) { this.stringHandlers.Emit(eventType, payload); }
        public void On(STRING_EVENT eventType, string label, int priority, Action<StringEventData> handler) { 
            this.stringHandlers.AddHandler(eventType, label, priority, handler); }
    }
}
