using System;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.flow;

namespace com.nova.core.events{
	public class EventDispatcher{
		
		public EventDispatcher(){
			_listeners = new List<EventCallbackData>();
			_flows = new List<Flow>();
		}
		
		/// <summary>
		/// Add new event listener
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="callback">Callback.</param>
		public void AddEvenListener(string eventName, Action<Event> callback){
			// Duplicates are not checked: adding the same callback twice makes it run twice per
			// dispatch.
			EventCallbackData kv = new EventCallbackData(eventName, callback, this);
			_listeners.Add(kv);
		}
		
		/// <summary>
		/// Dispatch the specified eventData.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void DispatchEvent(Event eventData){
			// Listeners run in registration order; Count is re-read each pass, so a listener added
			// during dispatch is also called.
			for(int i = 0; i < _listeners.Count; i++){
				// Checked before each listener, so an event flagged before dispatch reaches no
				// one.
				if(eventData.StopSendEvent == true){
					break;
				}
				
				if(_listeners[i].EventName == eventData.EventName){
					((Action<Event>)_listeners[i].Callback).Invoke(eventData);
				}
			}
		}		
		
		/// <summary>
		/// Удаляет калбэк
		/// </summary>
		/// <returns><c>true</c>, if event listeners was removed, <c>false</c> otherwise.</returns>
		/// <param name="eventName">Event name.</param>
		/// <param name="callback">Callback.</param>
		public bool RemoveEventListeners(string eventName, Action<Event> callback){
			// Delegate equality compares target and method, so a fresh method-group delegate
			// matches the stored one. Only the first match is removed; removal during a dispatch
			// makes the loop skip the next listener.
			for(int i = 0; i < _listeners.Count; i++){
				if(_listeners[i].EventName == eventName && _listeners[i].Callback == (Delegate)callback){
					_listeners.RemoveAt(i);
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Проверяет на наличие калбэка
		/// </summary>
		/// <returns><c>true</c>, if event listener was hased, <c>false</c> otherwise.</returns>
		/// <param name="eventName">Event name.</param>
		/// <param name="callback">Callback.</param>
		public bool HasEventListener(string eventName, Action<Event> callback){
			for(int i = 0; i < _listeners.Count; i++){
				if(_listeners[i].EventName == eventName && _listeners[i].Callback == (Delegate)callback){
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Сообщает всем подписанным классам о событии
		/// </summary>
		/// <param name="eventData">Event data.</param>
		protected void DispatchToAllCallback(Event eventData){
			// Ignores event names: every listener gets the event until one sets StopSendEvent.
			for(int i = 0; i < _listeners.Count; i++){
				if(eventData.StopSendEvent == true){
					break;
				}
				((Action<Event>)_listeners[i].Callback).Invoke(eventData);
			}
		}
		
		List<EventCallbackData> _listeners;
		
		List<com.nova.core.flow.Flow> _flows;
	}
}
