/*
 * Field event group named pour whose Print returns the text given at construction rather than text
 * built from the result.
 */
namespace com.nova.core.gameEngine.events.field.pour
{
    public class PourEventData : FieldEventDataGroup
    {
        private string _strPrint;

        public PourEventData(Result result, string print) : base("pour",result)
        {
            _strPrint = print;
        }

        public override string Print()
        {
            return _strPrint;
        }
    }
}
