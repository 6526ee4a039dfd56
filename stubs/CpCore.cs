// Stand-in for the editor framework's codeplug core: a field's transform, its owner and its list
// range as the definition gives it.
namespace Motorola.CommonTool.CpCore
{
    public interface ICodeplug
    {
        string ModelId { get; }
    }

    public interface ICpField
    {
        RangeTable RangeTable { get; }

        ICodeplug OwnerCodeplug { get; }
    }

    public class AbsCPT
    {
        public ICpField cpField;
    }

    public class RangeTable
    {
        private readonly string[] listRange;

        public RangeTable(string[] listRange)
        {
            this.listRange = listRange;
        }

        /// <summary>
        /// The list range that the definition gives the field for every model, else null.
        /// </summary>
        public void GetListRange(out string[] ranges, string modelId, int[] cursor)
        {
            ranges = listRange;
        }
    }
}
