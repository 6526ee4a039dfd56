// Stand-in for the editor framework's document interfaces: only the members that the constraint
// library and a host call. Document.cs implements them.
namespace Motorola.CommonTool.DL.Interface
{
    public class RadioInfor
    {
        public string Model { get; set; }

        public string Version { get; set; }
    }

    public interface IDocument
    {
        RadioInfor RadioInfor { get; }

        string Language { get; }

        string Warning { get; set; }

        bool IsInCopyMode { get; }

        void IOCodePlugData(string name, ref byte[] data, bool write);
    }

    public interface INode
    {
        string Name { get; }

        string FullName { get; }

        INode Parent { get; }

        IDocument Document { get; }

        bool IsSelfValidating { get; }

        INode GetChild(string name);

        IField GetField(string path);

        IRecSet GetSet(string path);

        bool ValidateConsInternal(INode self);
    }

    public interface IField : INode
    {
        int[] Cursor { get; }

        IField CopyField { get; }

        object Tag { get; set; }

        object Transform { get; }

        string StrValue { get; }

        bool Visible { get; }

        bool Applicable { get; }

        bool Editable { get; }

        void RestoreLegacyValue();
    }

    public interface IBoolField : IField
    {
        bool Value { get; set; }
    }

    public interface IStrField : IField
    {
        string Value { get; set; }

        string RegExp { get; }
    }

    public interface IScanListField : IStrField
    {
        string[] Choices { get; }
    }

    public interface IRangeField : IField
    {
        double Value { get; set; }

        double Min { get; }

        double Max { get; }
    }

    public interface IListField : IField
    {
        string[] AllChoices { get; }

        string[] Choices { get; }

        int AbsIndex { get; set; }

        int Index { get; set; }

        string SelChoice { get; set; }
    }

    public interface IRecSet : INode
    {
        int Count { get; }

        IField this[int index, string name] { get; }
    }
}
