namespace com.nova.core.gameEngine.match.types
{
	/// <summary>
	/// Каждая константа обозначает тип обьекта при парсинге поля.
	/// </summary>
	public static class GOTypeNames
	{
		/// <summary>
		/// e - обьект на поле с уникальным id в виду обозначения
		/// "когда этот обьект исчезнет(например взорвется) до конца игры -
		/// игра проиграна"
		/// В ОДНОЙ ИГРЕ ДОЛЖЕН БЫТЬ ХОТЯ БЫ ОДИН. ID - 0
		/// </summary>
		public const string EMPTY_START = "e";
		
		/// <summary>
		/// Обьект на поле который генерирует GOGeneratorBehaviour с указанным в GOtargetItem - id.
		/// то есть во время гейма. id указывается на обьекте генератора!
		/// </summary>
		public const string EMPTY_GENERATE = "S";
		
		/// <summary>
		/// Обьект на поле, который появляется на поле как стандартный обьект.
		/// </summary>
		public const string EMPTY_SIMPLE = "I";
		
		/// <summary>
		/// Дефолтный не сдвигаемый обьект - "генератор обьектов"
		/// </summary>
		public const string EMPTY_STATIC = "H";
	}
}
