/*
 * Pairs a string key, fixed at construction, with an object value that can be replaced later.
 */
namespace com.nova.core.utils
{
	public class KeyValueStruct
	{
		private string _key;
		private object _value;
		
		public KeyValueStruct (string key, object value)
		{
			_key = key;
			_value = value;
		}
	
		public string Key 
		{
			get {
				return _key;
			}
		}
			
		public object Value 
		{
			get {
				return _value;
			}
			set {
				_value = value;
			}
		}
	}
}
