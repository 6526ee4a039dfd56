// Stand-in for the editor framework's document engine: it loads a codeplug definition for a model,
// builds the tree of fields and record sets, binds each constraint that the definition names to a
// public static method of the constraint class that the host hands in, and calls it: choices,
// visible, applicable, editable, bounds, replace field, copy, and valid after each value change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Motorola.CommonTool.CpCore;
using CPDL = Motorola.CommonTool.DL.Interface;

namespace Motorola.CommonTool.DL
{
    public class Node : CPDL.INode
    {
        internal readonly List<Node> Children = new List<Node>();
        internal Node parent;
        internal Document document;

        public string Name { get; internal set; }

        public string FullName { get; internal set; }

        public CPDL.INode Parent => parent;

        public CPDL.IDocument Document => document;

        public bool IsSelfValidating { get; internal set; }

        public CPDL.INode GetChild(string name)
        {
            return Children.Find(c => c.Name == name);
        }

        public CPDL.IField GetField(string path)
        {
            return document.Find(path) as CPDL.IField;
        }

        public CPDL.IRecSet GetSet(string path)
        {
            return document.Find(path) as CPDL.IRecSet;
        }

        public virtual bool ValidateConsInternal(CPDL.INode self)
        {
            return true;
        }
    }

    public class RecSet : Node, CPDL.IRecSet
    {
        public int Count => Children.Count;

        public CPDL.IField this[int index, string name] => Children[index].GetChild(name) as CPDL.IField;
    }

    public abstract class Field : Node, CPDL.IField, ICpField
    {
        internal readonly Dictionary<string, MethodInfo> Constraints = new Dictionary<string, MethodInfo>();
        internal object value;
        internal bool copies = true;
        private object legacy;

        protected Field()
        {
            Transform = new AbsCPT { cpField = this };
        }

        public int[] Cursor { get; internal set; }

        public CPDL.IField CopyField { get; internal set; }

        public object Tag { get; set; }

        public object Transform { get; }

        public RangeTable RangeTable { get; internal set; }

        public ICodeplug OwnerCodeplug => document;

        public abstract string StrValue { get; }

        public bool Visible => Ask("Visible", true);

        public bool Applicable => Ask("Applicable", true);

        public bool Editable => Ask("Editable", true);

        /// <summary>
        /// The path ({0} = the record index) of the field that is shown in this one's place, or
        /// empty.
        /// </summary>
        public string ReplaceField => Ask("ReplaceField", string.Empty);

        public void RestoreLegacyValue()
        {
            value = legacy;
        }

        internal abstract object Parse(string text);

        internal T Ask<T>(string kind, T otherwise)
        {
            MethodInfo method;
            if (Constraints.TryGetValue(kind, out method))
            {
                return (T)method.Invoke(null, new object[] { this });
            }
            return otherwise;
        }

        internal bool Validate()
        {
            if (Constraints.ContainsKey("Valid"))
            {
                return Ask("Valid", false);
            }
            return ValidateConsInternal(this);
        }

        /// <summary>
        /// A set that changes the value keeps the old one as the legacy value and queues the field
        /// for validation.
        /// </summary>
        internal void Put(object newValue)
        {
            if (Equals(value, newValue))
            {
                return;
            }
            legacy = value;
            value = newValue;
            document.Enqueue(this);
        }
    }

    public class BoolField : Field, CPDL.IBoolField
    {
        public bool Value
        {
            get => (bool)value;
            set => Put(value);
        }

        public override string StrValue => Value.ToString();

        internal override object Parse(string text)
        {
            return bool.Parse(text);
        }
    }

    public class StrField : Field, CPDL.IStrField
    {
        public string Value
        {
            get => (string)value;
            set => Put(value);
        }

        public string RegExp { get; internal set; }

        public override string StrValue => Value;

        public override bool ValidateConsInternal(CPDL.INode self)
        {
            return RegExp == null || !Regex.IsMatch(Value, RegExp);
        }

        internal override object Parse(string text)
        {
            return text;
        }
    }

    public class ScanListField : StrField, CPDL.IScanListField
    {
        public string[] Choices => Ask("Choices", new string[0]);
    }

    public class RangeField : Field, CPDL.IRangeField
    {
        internal double min;
        internal double max;

        public double Value
        {
            get => (double)value;
            set => Put(value);
        }

        public double Min => Ask("Min", min);

        public double Max => Ask("Max", max);

        public override string StrValue => Value.ToString(CultureInfo.InvariantCulture);

        public override bool ValidateConsInternal(CPDL.INode self)
        {
            return Value >= Min && Value <= Max;
        }

        internal override object Parse(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    public class ListField : Field, CPDL.IListField
    {
        internal string[] choices;

        /// <summary>
        /// The definition's choice list, or where it gives none, the Choices constraint's result.
        /// </summary>
        public string[] AllChoices => choices ?? Ask("Choices", new string[0]);

        public string[] Choices => Constraints.ContainsKey("Choices") ? Ask<string[]>("Choices", null) : AllChoices;

        public int AbsIndex
        {
            get => (int)value;
            set => Put(value);
        }

        public int Index
        {
            get => Array.IndexOf(Choices, StrValue);
            set => AbsIndex = Array.IndexOf(AllChoices, Choices[value]);
        }

        public string SelChoice
        {
            get => StrValue;
            set => AbsIndex = Array.IndexOf(AllChoices, value);
        }

        public override string StrValue
        {
            get
            {
                string[] all = AllChoices;
                return AbsIndex >= 0 && AbsIndex < all.Length ? all[AbsIndex] : string.Empty;
            }
        }

        public override bool ValidateConsInternal(CPDL.INode self)
        {
            return Index >= 0;
        }

        internal override object Parse(string text)
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    public class Document : CPDL.IDocument, ICodeplug
    {
        private readonly Dictionary<string, byte[]> plugData = new Dictionary<string, byte[]>();
        private readonly Queue<Field> queue = new Queue<Field>();
        private readonly List<Field> fields = new List<Field>();
        private Node root;
        private bool validating;

        private Document()
        {
        }

        public CPDL.RadioInfor RadioInfor { get; private set; }

        public string Language => "en";

        public string Warning { get; set; }

        public bool IsInCopyMode { get; private set; }

        public string ModelId => RadioInfor.Model;

        /// <summary>
        /// A new codeplug of the model and version from the definition file, with its constraints
        /// bound to the public static methods of the given class.
        /// </summary>
        public static Document Open(string definitionFile, string model, string version, Type constraints)
        {
            XElement definition = XDocument.Load(definitionFile).Root;
            XElement modelElement = definition.Elements("Model").FirstOrDefault(
                m => (string)m.Attribute("name") == model && (string)m.Attribute("version") == version);
            if (modelElement == null)
            {
                throw new ArgumentException("The definition has no model " + model + " " + version);
            }
            Document document = new Document();
            document.RadioInfor = new CPDL.RadioInfor { Model = model, Version = version };
            Builder builder = new Builder(document, modelElement, constraints);
            document.root = builder.Build(definition.Element("Group"), null, -1, true);
            return document;
        }

        public CPDL.INode Find(string path)
        {
            Node node = null;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                int open = part.IndexOf('[');
                string name = open < 0 ? part : part.Substring(0, open);
                Node next = node == null ? (root.Name == name ? root : null) : (Node)node.GetChild(name);
                if (next != null && open >= 0)
                {
                    int index = int.Parse(part.Substring(open + 1, part.Length - open - 2), CultureInfo.InvariantCulture);
                    next = next is RecSet && index >= 0 && index < next.Children.Count ? next.Children[index] : null;
                }
                if (next == null)
                {
                    return null;
                }
                node = next;
            }
            return node;
        }

        public void IOCodePlugData(string name, ref byte[] data, bool write)
        {
            if (write)
            {
                plugData[name] = data;
            }
            else
            {
                plugData.TryGetValue(name, out data);
            }
        }

        /// <summary>
        /// Runs every field's Valid as a whole-document check and gives the fields that fail.
        /// </summary>
        public List<string> Check()
        {
            List<string> failed = new List<string>();
            foreach (Field field in fields)
            {
                if (!field.Validate())
                {
                    failed.Add(field.FullName);
                }
            }
            return failed;
        }

        /// <summary>
        /// Copies the source codeplug into this one in copy mode: each field's Copy constraint,
        /// or where it copied nothing, the value itself when both fields are of one kind.
        /// </summary>
        public void CopyFrom(Document source)
        {
            IsInCopyMode = true;
            try
            {
                foreach (Field field in fields)
                {
                    Field from = source.Find(field.FullName) as Field;
                    if (from == null || !field.copies)
                    {
                        continue;
                    }
                    field.CopyField = from;
                    if (!field.Ask("Copy", false) && from.GetType() == field.GetType())
                    {
                        field.Put(from.value);
                    }
                }
            }
            finally
            {
                IsInCopyMode = false;
            }
        }

        /// <summary>
        /// Queued fields are validated one at a time, in order, once the validation that is
        /// running has returned.
        /// </summary>
        internal void Enqueue(Field field)
        {
            queue.Enqueue(field);
            if (validating)
            {
                return;
            }
            validating = true;
            try
            {
                while (queue.Count > 0)
                {
                    Field next = queue.Dequeue();
                    next.IsSelfValidating = true;
                    try
                    {
                        next.Validate();
                    }
                    finally
                    {
                        next.IsSelfValidating = false;
                    }
                }
            }
            finally
            {
                validating = false;
                queue.Clear();
            }
        }

        private class Builder
        {
            private readonly Document document;
            private readonly Type constraints;
            private readonly Dictionary<string, string> values = new Dictionary<string, string>();
            private readonly HashSet<string> omitted = new HashSet<string>();

            public Builder(Document document, XElement model, Type constraints)
            {
                this.document = document;
                this.constraints = constraints;
                foreach (XElement set in model.Elements("Set"))
                {
                    values[(string)set.Attribute("path")] = (string)set.Attribute("value");
                }
                foreach (XElement omit in model.Elements("Omit"))
                {
                    omitted.Add((string)omit.Attribute("path"));
                }
            }

            public Node Build(XElement element, Node parent, int record, bool copies)
            {
                string name = (string)element.Attribute("name");
                string fullName = (parent == null ? string.Empty : parent.FullName) + "/" + name;
                if (omitted.Contains(fullName))
                {
                    return null;
                }
                copies = copies && (string)element.Attribute("copy") != "false";
                Node node = Create(element);
                node.Name = name;
                node.FullName = fullName;
                node.parent = parent;
                node.document = document;
                if (node is RecSet)
                {
                    int count = int.Parse((string)element.Attribute("count"), CultureInfo.InvariantCulture);
                    for (int i = 0; i < count; i++)
                    {
                        Node item = new Node { Name = name, FullName = fullName + "[" + i + "]", parent = node, document = document };
                        AddChildren(item, element, i, copies);
                        node.Children.Add(item);
                    }
                }
                else if (node is Field)
                {
                    Configure((Field)node, element, record, copies);
                }
                else
                {
                    AddChildren(node, element, record, copies);
                }
                return node;
            }

            private void AddChildren(Node node, XElement element, int record, bool copies)
            {
                foreach (XElement child in element.Elements())
                {
                    Node built = Build(child, node, record, copies);
                    if (built != null)
                    {
                        node.Children.Add(built);
                    }
                }
            }

            private static Node Create(XElement element)
            {
                switch (element.Name.LocalName)
                {
                    case "Group":
                        return new Node();
                    case "Records":
                        return new RecSet();
                    case "Bool":
                        return new BoolField();
                    case "Str":
                        return new StrField();
                    case "ScanList":
                        return new ScanListField();
                    case "Range":
                        return new RangeField
                        {
                            min = double.Parse((string)element.Attribute("min"), CultureInfo.InvariantCulture),
                            max = double.Parse((string)element.Attribute("max"), CultureInfo.InvariantCulture)
                        };
                    case "List":
                        string choices = (string)element.Attribute("choices");
                        return new ListField { choices = choices == null ? null : choices.Split(' ') };
                    default:
                        throw new FormatException("Unknown definition element " + element.Name);
                }
            }

            /// <summary>
            /// A field's default: in a record, the record's item of a '|' list (the last item for
            /// the records after it), with {0} the record number; the model may set another.
            /// </summary>
            private void Configure(Field field, XElement element, int record, bool copies)
            {
                field.copies = copies;
                field.Cursor = record < 0 ? new int[0] : new[] { record };
                string text = (string)element.Attribute("default") ?? string.Empty;
                if (record >= 0)
                {
                    string[] items = text.Split('|');
                    text = string.Format(CultureInfo.InvariantCulture, items[Math.Min(record, items.Length - 1)], record + 1);
                }
                values.TryGetValue(field.FullName, out string modelValue);
                field.value = field.Parse(modelValue ?? text);
                if (field is StrField)
                {
                    ((StrField)field).RegExp = (string)element.Attribute("regExp");
                }
                string listRange = (string)element.Attribute("listRange");
                field.RangeTable = new RangeTable(listRange == null ? null : listRange.Split(' '));
                foreach (string kind in new[] { "Choices", "Visible", "Applicable", "Editable", "Valid", "Copy", "ReplaceField", "Max", "Min" })
                {
                    string method = (string)element.Attribute(kind);
                    if (method != null)
                    {
                        field.Constraints[kind] = constraints.GetMethod(method, BindingFlags.Public | BindingFlags.Static)
                            ?? throw new MissingMethodException(constraints.FullName, method);
                    }
                }
                document.fields.Add(field);
            }
        }
    }
}
