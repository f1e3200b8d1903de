using System;
using com.nova.core.utils;

namespace com.nova.core.events{
	/// <summary>
	/// Данные записи калбэка в кокретный класс
	/// </summary>
	class EventCallbackData{
		
		/// <summary>
		/// Name and data go into one KeyValueStruct, read back through EventName and Data; the
		/// callback is kept untyped as Delegate.
		/// </summary>
		public EventCallbackData(string eventName, Delegate callback, object data){
			_keyVal = new KeyValueStruct(eventName, data);
			_callback = callback;
		}
		
		/// <summary>
		/// Gets the name of the event.
		/// </summary>
		/// <value>The name of the event.</value>
		public string EventName{
			get{
				return _keyVal.Key;
			}
		}

		public object Data{
			get{
				return _keyVal.Value;
			}
		}

		public Delegate Callback{
			get{
				return _callback;
			}
		}

		KeyValueStruct _keyVal;

		Delegate _callback;
	}

}
