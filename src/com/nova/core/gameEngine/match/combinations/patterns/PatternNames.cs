/*
 * Name strings for the patterns; each pattern constructor passes one to its base, such as L for
 * LComb and LINE_5 for Line5.
 */
namespace com.nova.core.gameEngine.match.combinations.patterns
{
    public class PatternNames
    {
      public const string LINE_3 = "line3";
      public const string LINE_4_H = "line4Horizontal";
      public const string LINE_4_V = "line4Vertical";
      public const string LINE_5 = "line5";
      public const string T = "T_comb";
      public const string L = "L_comb";
      public const string SQUARE = "square";
    }
}
