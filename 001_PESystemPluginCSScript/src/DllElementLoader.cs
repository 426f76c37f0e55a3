/*
 * Loads a .NET assembly through reflection and turns its public types and the public members they
 * declare into AssemblyElementInfo records sorted by full name, mapping CLR primitive names such
 * as Int32 to C# keywords along the way. DllElementLoader also reads the XML documentation file
 * with the same base name beside the assembly, indexes its entries by full name, and builds a
 * TreeNode hierarchy from the dotted type names. Callers must run LoadFromAssembly first, because
 * it creates every table the lookup methods read. A selected tree node then leads to its type
 * info, and a type plus a member index lead to formatted explanation text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace PESystemPlugin.CSScript
{
    /// <summary>
    /// Holds the results of one LoadFromAssembly call; a later call replaces the tree, the
    /// explanation list and both lookup tables.
    /// </summary>
    class DllElementLoader
    {
        /// <summary>
        /// Type records in the order returned by CreateElementInfosFromAssembly, which sorts them
        /// by full name.
        /// </summary>
        AssemblyElementInfo[] m_elementInfos;
        /// <summary>
        /// Unlabelled root whose children are the first name segments of each type, filled by
        /// CreateElementNode.
        /// </summary>
        public TreeNode RootNode { get; private set; }

        /// <summary>
        /// Documentation entries in the order their member elements appear in the XML file; after
        /// loading this is an empty array rather than null, even when no file exists or reading
        /// fails.
        /// </summary>
        ExplainNode[] m_explains;
        public ExplainNode[] Explains { get { return m_explains; } }
        /// <summary>
        /// Maps a documentation full name to the indexes of every entry in m_explains that shares
        /// it; several indexes occur for overloaded methods, whose full names drop the parameter
        /// list.
        /// </summary>
        Dictionary<string, List<int>> m_exNameToIxTable;

        /// <summary>
        /// Only leaf nodes that stand for a type are keys here; namespace nodes created on the way
        /// have no entry.
        /// </summary>
        Dictionary<TreeNode, AssemblyElementInfo> m_nodeToInfoTable;

        public DllElementLoader()
        {
        }

        /// <summary>
        /// Returns null for namespace nodes and for any node not built by the last load.
        /// </summary>
        public AssemblyElementInfo GetElementInfo(TreeNode node)
        {
            AssemblyElementInfo info = null;
            m_nodeToInfoTable.TryGetValue(node, out info);
            return info;
        }

        /// <summary>
        /// Returns the summary of the first documentation entry whose full name equals the type's,
        /// or an empty string when there is none.
        /// </summary>
        public string GetElementExplain(AssemblyElementInfo info)
        {
            string str = "";

            string key = info.FullName;
            if (m_exNameToIxTable.ContainsKey(key) == true)
            {
                str = m_explains[m_exNameToIxTable[key][0]].Text;
            }

            return str;
        }

        /// <summary>
        /// Builds a display text for one member: a signature line, a blank line, the summary, then
        /// for methods a parameter section. The member is returned through the out parameter in
        /// every case, but the text is empty when the documentation has no entry with the member's
        /// full name, so even the signature is omitted then. For a method Add(int a, int b) on
        /// Ns.Calc the text starts with "int Ns.Calc.Add(int a, int b)" and ends with lines such as
        /// "a : first operand".
        /// </summary>
        public string GetMemberExplain(AssemblyElementInfo info, int index, out AssemblyElementInfo.MemberData member)
        {
            StringBuilder sb = new StringBuilder();
            string str = "";

            // index must be a valid position in info.Members, otherwise the list indexer throws.
            AssemblyElementInfo.MemberData md = info.Members[index];
            member = md;

            if (m_exNameToIxTable.ContainsKey(md.FullName) == true)
            {
                var mixs = m_exNameToIxTable[md.FullName];

                ExplainNode exp = null;
                if (mixs.Count <= 0)
                {
                }
                else if (mixs.Count == 1)
                {
                    // A single entry is taken without comparing parameters.
                    exp = m_explains[mixs[0]];
                }
                else
                {
                    // With several entries sharing the name, overloads are told apart by parameter
                    // names; if more than one matches, the last one wins, and if none matches exp
                    // stays null and only the signature is written.
                    for (int i = 0; i < mixs.Count; i++)
                    {
                        ExplainNode exp2 = m_explains[mixs[i]];
                        if (this.EqualsMembers(md, exp2))
                        {
                            exp = exp2;
                        }
                    }
                }


                // Methods show the return type, the declaring type's full name and the parameter
                // list built by GetMethodText.
                if (md.MemberKind == AssemblyElementInfo.MemberData.Kind.Method)
                {
                    str = md.TypeName + " " + md.Parent.FullName + "." + md.GetMethodText();
                    sb.AppendLine(str);
                    sb.AppendLine();
                }
                else if (md.MemberKind == AssemblyElementInfo.MemberData.Kind.Property)
                {
                    // Properties show their type name before the full name.
                    str = md.TypeName + " " + md.FullName;
                    sb.AppendLine(str);
                    sb.AppendLine();
                }
                else if (md.MemberKind != AssemblyElementInfo.MemberData.Kind.None)
                {
                    // Fields and constructors show only their full name; a constructor's full name
                    // repeats the type name, as in "Ns.Calc.Calc".
                    str = md.FullName;
                    sb.AppendLine(str);
                    sb.AppendLine();
                }

                // The summary is appended only when an entry was chosen.
                if (exp != null)
                {
                    sb.AppendLine(exp.Text);
                }



                if (md.MemberKind == AssemblyElementInfo.MemberData.Kind.Method && exp != null)
                {
                    // The heading line is written only when the documentation lists at least one
                    // parameter; each parameter then gets a "name : text" line in documentation
                    // order.
                    if (exp.ParamList.Count > 0)
                    {
                        sb.AppendLine();
                        sb.AppendLine("+パラメータ");
                    }

                    for (int i = 0; i < exp.ParamList.Count; i++)
                    {
                        sb.AppendLine(exp.ParamList[i].Name + " : " + exp.ParamList[i].Text);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Treats a documentation entry as matching when it lists the same number of parameters
        /// with the same names in the same order; parameter types are not compared. For example a
        /// member with parameters a, b matches an entry listing a then b, but not b then a, nor a
        /// alone.
        /// </summary>
        bool EqualsMembers(AssemblyElementInfo.MemberData m, ExplainNode node)
        {
            bool r = true;

            if (node.ParamList.Count == m.Params.Length)
            {
                for (int i = 0; i < node.ParamList.Count; i++)
                {
                    if (node.ParamList[i].Name != m.Params[i])
                    {
                        r = false;
                        break;
                    }
                }
            }
            else
            {
                r = false;
            }

            return r;
        }

        /// <summary>
        /// Replaces all loaded state for the assembly at dllPath. Loading the assembly itself is
        /// outside the try block, so a failure there reaches the caller, while a failure reading
        /// the documentation only leaves the explanation list empty.
        /// </summary>
        public void LoadFromAssembly(string dllPath)
        {
            m_elementInfos = AssemblyElementInfo.CreateElementInfosFromAssembly(dllPath);

            try
            {
                // ChangeExtension pairs Lib.dll with Lib.xml in the same folder.
                m_explains = LoadExplains(Path.ChangeExtension(dllPath, ".xml"));
            }
            catch
            {
                m_explains = null;
            }

            // LoadExplains returns null when the file is missing, and the catch yields null on
            // read errors; both become an empty array so the index loop and lookups need no null
            // checks.
            if (m_explains == null)
            {
                m_explains = new ExplainNode[0];
            }

            // Groups entry indexes by full name, keeping file order within each list, so the first
            // index is the earliest entry.
            m_exNameToIxTable = new Dictionary<string, List<int>>();
            for (int i = 0; i < m_explains.Length; i++)
            {
                ExplainNode node = m_explains[i];
                if (m_exNameToIxTable.ContainsKey(node.FullName) == false)
                {
                    m_exNameToIxTable.Add(node.FullName, new List<int> { i });
                }
                else
                {
                    m_exNameToIxTable[node.FullName].Add(i);
                }
            }


            // A fresh root and table are made on every load, so node references from an earlier
            // load no longer resolve through GetElementInfo.
            RootNode = new TreeNode();
            m_nodeToInfoTable = new Dictionary<TreeNode, AssemblyElementInfo>();

            this.CreateElementNode(m_elementInfos, RootNode, m_nodeToInfoTable);
        }

        /// <summary>
        /// Walks each type's dotted full name, reusing or creating one child per segment keyed by
        /// its text, and attaches the last segment as a leaf mapped to the type. For "Ns.Sub.Calc"
        /// it descends Ns then Sub and adds leaf Calc. Types of kind None are skipped, and a leaf
        /// whose key already exists is neither added again nor mapped.
        /// </summary>
        void CreateElementNode(AssemblyElementInfo[] typeInfos, TreeNode node, Dictionary<TreeNode, AssemblyElementInfo> nodeToInfoTable)
        {
            var parentNode = node;

            foreach (var typeInfo in typeInfos)
            {
                if (typeInfo.ElementKind == AssemblyElementInfo.Kind.None)
                {
                    continue;
                }

                // Nested types keep the reflection '+' separator inside one segment, so
                // "Ns.Outer+Inner" becomes the leaf "Outer+Inner" under Ns.
                var nameList = typeInfo.FullName.Split('.');
                if (nameList.Length <= 0)
                {
                    continue;
                }

                var nextNode = parentNode;
                for (int i = 0; i < nameList.Length - 1; i++)
                {
                    string str = nameList[i];
                    if (nextNode.Nodes.ContainsKey(str) == true)
                    {
                        nextNode = nextNode.Nodes[str];
                    }
                    else
                    {
                        nextNode.Nodes.Add(str, str);
                        nextNode = nextNode.Nodes[str];
                    }
                }

                string str2 = nameList[nameList.Length - 1];
                // Because the input is sorted by full name, a type "A.B" comes before "A.B.C", so
                // its leaf is mapped first and later types descend through it; in the reverse
                // order B would already exist as a plain node and the type would get no mapping.
                if (nextNode.Nodes.ContainsKey(str2) == false)
                {
                    nextNode.Nodes.Add(str2,str2);
                    nodeToInfoTable.Add(nextNode.Nodes[str2], typeInfo);
                }
            }
        }

        /// <summary>
        /// Streams the XML documentation file and produces one ExplainNode per member element,
        /// returning null when the file does not exist. Each member element starts a new node and
        /// the previous one is saved, so summary and param elements attach to the most recent
        /// member; the last node is added after the loop.
        /// </summary>
        public ExplainNode[] LoadExplains(string xmlPath)
        {
            if (File.Exists(xmlPath) == false)
            {
                return null;
            }

            var nodes = new List<ExplainNode>();

            XmlTextReader reader = new XmlTextReader(xmlPath);
            // Without a resolver the reader does not fetch external resources such as a referenced
            // DTD.
            reader.XmlResolver = null;
            ExplainNode node = null;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Whitespace || reader.NodeType != XmlNodeType.Element )
                {
                    continue;
                }

                // Element names are compared ignoring case, so "member" and "Member" both open an
                // entry.
                if ( reader.Name.Equals("Member", StringComparison.OrdinalIgnoreCase ) == true )
                {
                    if (node != null)
                    {
                        nodes.Add(node);
                    }

                    node = new ExplainNode();
                    node.SetMemberName(reader.GetAttribute("name"));
                }
                else if (reader.Name.Equals("summary", StringComparison.OrdinalIgnoreCase) == true)
                {
                    // Only the text node directly after the opening tag is kept, trimmed; a
                    // summary that begins with a child element leaves Text null.
                    if (reader.Read() == true && reader.NodeType == XmlNodeType.Text)
                    {
                        node.Text = reader.Value.Trim();
                    }
                }
                else if (reader.Name.Equals("param", StringComparison.OrdinalIgnoreCase) == true)
                {
                    ExplainNode.ParamData p = new ExplainNode.ParamData();
                    p.Name = reader.GetAttribute("name");
                    // When no text node follows the tag directly, Text stays null but the
                    // parameter is still recorded, keeping the count that EqualsMembers compares.
                    if (reader.Read() == true && reader.NodeType == XmlNodeType.Text)
                    {
                        p.Text = reader.Value.Trim();
                    }
                    node.ParamList.Add(p);
                }
            }

            if (node != null)
            {
                nodes.Add(node);
            }

            return nodes.ToArray();
        }

        /// <summary>
        /// One documentation entry parsed from a member element: its kind, names, summary text and
        /// parameter descriptions.
        /// </summary>
        public class ExplainNode
        {
            public NodeKind Kind;
            public string Name;
            public string FullName;
            /// <summary>
            /// For methods, the name including the parameter list as written in the file; empty for
            /// other kinds.
            /// </summary>
            public string MethodName;
            public string Text;
            public List<ParamData> ParamList = new List<ParamData>();

            /// <summary>
            /// Splits a documentation member name of the form "prefix:name" into kind, full name
            /// and short name. For "M:Ns.Calc.Add(System.Int32,System.Int32)", Kind is Method,
            /// FullName is "Ns.Calc.Add", MethodName keeps the whole signature and Name is "Add".
            /// An empty name leaves all fields at their defaults.
            /// </summary>
            public void SetMemberName(string memberName)
            {
                if ( memberName.Length <1 )
                {
                    return;
                }

                // The first character selects the kind; any letter other than T, P, M or F gives
                // Others.
                char k = memberName[0];
                switch (k)
                {
                    case 'T':
                        this.Kind = NodeKind.Type;
                        break;
                    case 'P':
                        this.Kind = NodeKind.Property;
                        break;
                    case 'M':
                        this.Kind = NodeKind.Method;
                        break;
                    case 'F':
                        this.Kind = NodeKind.Field;
                        break;
                    default:
                        this.Kind = NodeKind.Others;
                        break;
                }

                // Skips the kind letter and the separator that follows it.
                FullName = memberName.Substring(2, memberName.Length - 2);
                Name = "";
                MethodName = "";

                if (this.Kind == NodeKind.Method)
                {
                    // Cutting at the first '(' gives overloads the same FullName, which is why the
                    // explanation index keeps lists; a method name without parentheses gets "()"
                    // appended instead.
                    int i = FullName.IndexOf('(');
                    if (i >= 0)
                    {
                        MethodName = FullName;
                        FullName = FullName.Substring(0, i);
                    }
                    else
                    {
                        MethodName = FullName + "()";
                    }

                    // Name stays empty when the full name has no dot.
                    int k2 = FullName.LastIndexOf('.');
                    if (k2 >= 0)
                    {
                        Name = FullName.Substring(k2 + 1);
                    }
                }
                else
                {
                    int k2 = FullName.LastIndexOf('.');
                    if (k2 >= 0)
                    {
                        this.Name = FullName.Substring(k2 + 1);
                    }
                } 

            }

            /// <summary>
            /// Name comes from the param element's name attribute and is what EqualsMembers
            /// compares with reflection parameter names.
            /// </summary>
            public class ParamData
            {
                public string Name;
                public string Text;
            }

            public enum NodeKind
            {
                Others,
                Type,
                Property,
                Method,
                Field
            }
        }
    }

    /// <summary>
    /// Converts between CLR primitive type names as returned by Type.Name, such as "Int32", and C#
    /// keywords, such as "int", using two tables built once in the static constructor.
    /// </summary>
    static class InnerTypeConvertor
    {
        static Dictionary<string, string> TypeNameTable;
        static Dictionary<string, string> TypeNameTableInv;

        /// <summary>
        /// The two arrays are parallel, the name at each position mapping to the keyword at the
        /// same position, so they must keep the same length and order; a duplicate entry would make
        /// Add throw during type initialization.
        /// </summary>
        static InnerTypeConvertor()
        {
            TypeNameTable = new Dictionary<string, string>();
            TypeNameTableInv = new Dictionary<string, string>();


            var sNameList = new string[] { "Byte", "SByte", "Int16", "UInt16", "Int32", "UInt32", "Int64", "UInt64", "Char", "String", "Single", "Double", "Decimal", "Boolean", "Object", "Void" };
            var tNameList = new string[] { "byte", "sbyte", "short", "ushort", "int", "uint", "long", "ulong", "char", "string", "float", "double", "decimal", "bool", "object", "void" };

            // i holds the array length and j is the index.
            for (int i = sNameList.Length, j = 0; j < i; j++)
            {
                TypeNameTable.Add(sNameList[j], tNameList[j]);
                TypeNameTableInv.Add(tNameList[j], sNameList[j]);
            }
        }

        /// <summary>
        /// Returns the keyword for a mapped name, the keyword plus "[]" for a one-dimensional array
        /// of a mapped type, and otherwise the input, prefixed with "System." when addSystem is
        /// true. For example "Int32" gives "int", "Int32[]" gives "int[]", "Int32[][]" and
        /// "Int32&amp;" come back unchanged with addSystem false, and ("Guid", true) gives
        /// "System.Guid".
        /// </summary>
        public static string ToTypeName(string systemName,bool addSystem)
        {
            string str = addSystem == true ? "System." + systemName : systemName;
            if (TypeNameTable.ContainsKey(systemName) == true)
            {
                str = TypeNameTable[systemName];
            }
            else
            {
                // Array names are matched by scanning every key, since the table holds only
                // element type names.
                foreach (string key in TypeNameTable.Keys)
                {
                    if (key + "[]" == systemName)
                    {
                        str = TypeNameTable[key] + "[]";
                    }
                }
            }

            return str;
        }

        public static string ToTypeName(string systemName)
        {
            return ToTypeName(systemName, false);
        }

        /// <summary>
        /// Reverse lookup: "int" gives "Int32"; unknown names come back unchanged.
        /// </summary>
        public static string ToSystemName(string typeName)
        {
            string str = typeName;
            if (TypeNameTableInv.ContainsKey(typeName) == true)
            {
                str = TypeNameTableInv[typeName];
            }
            return str;
        }

        public static bool IsSystemName(string systemName)
        {
            return TypeNameTable.ContainsKey(systemName);
        }

        public static bool IsTypeName(string typeName)
        {
            return TypeNameTableInv.ContainsKey(typeName);
        }
    }

    /// <summary>
    /// Describes one public type of a loaded assembly: its kind, names and the public members it
    /// declares itself.
    /// </summary>
    public class AssemblyElementInfo
    {
        public Kind ElementKind;
        public string Name;
        public string FullName;
        public List<MemberData> Members;

        public AssemblyElementInfo()
        {
            Members = new List<MemberData>();
        }

        /// <summary>
        /// Loads the assembly at path, collects each public top-level or public nested type with
        /// its declared public instance and static members, and returns them sorted by full name.
        /// Errors from loading or from GetTypes are not caught here.
        /// </summary>
        public static AssemblyElementInfo[] CreateElementInfosFromAssembly(string path)
        {
            var assembly = System.Reflection.Assembly.LoadFrom(path);
            var pInfoList = new List<AssemblyElementInfo>();

            foreach (Type type in assembly.GetTypes())
            {
                // Visibility is tested with IsPublic and IsNestedPublic because TypeAttributes holds
                // it as a multi-bit value mixed with other flags.
                if ((type.IsPublic == false && type.IsNestedPublic == false) || type.IsNestedPrivate == true)
                {
                    continue;
                }

                var pInfo = new AssemblyElementInfo();
                pInfo.Name = type.Name;
                pInfo.FullName = type.FullName;
                    
                // Enum is tested before ValueType because enums are also value types; delegates
                // count as classes since IsClass is true for them.
                if (type.IsClass == true)
                {
                    pInfo.ElementKind = Kind.Class;
                }
                else if (type.IsInterface == true)
                {
                    pInfo.ElementKind = Kind.Interface;
                }
                else if (type.IsEnum == true)
                {
                    pInfo.ElementKind = Kind.Enum;
                }
                else if (type.IsValueType == true)
                {
                    pInfo.ElementKind = Kind.ValueType;
                }
                else
                {
                    pInfo.ElementKind = Kind.None;
                };


                //メンバを抽出

                //先に置換メソッドの名前だけ列挙しておく
                Dictionary<string, int> trashTable = new Dictionary<string, int>();

                // DeclaredOnly leaves out inherited members, so each type lists only what it
                // declares itself.
                System.Reflection.MemberInfo[] memberInfoList = type.GetMembers(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                foreach (var memberInfo in memberInfoList)
                {
                    var member = new MemberData();
                    member.Name = memberInfo.Name;
                    member.Parent = pInfo;

                    var memberType = memberInfo.MemberType;
                    switch (memberType)
                    {
                        case System.Reflection.MemberTypes.Property:
                            member.MemberKind = MemberData.Kind.Property;
                            {
                                // Property accessors appear as separate get_ and set_ methods in
                                // GetMembers; their names are collected here and removed after the
                                // loop, which works whatever order properties and methods arrive
                                // in. For a property Count, both get_Count and set_Count are
                                // recorded even if only a getter exists.
                                string key1 = "set_" + member.Name;
                                string key2 = "get_" + member.Name;
                                if (trashTable.ContainsKey(key1) == false)
                                {
                                    trashTable.Add(key1, 0);
                                }
                                if (trashTable.ContainsKey(key2) == false)
                                {
                                    trashTable.Add(key2, 0);
                                }
                            }
                            var propInfo = (System.Reflection.PropertyInfo)memberInfo;
                            // Generic property types are rebuilt in C# style from the definition
                            // name and argument names, so Dictionary<String, Int32> becomes
                            // "Dictionary<string, int>"; arguments use only their simple Name, so
                            // a nested generic argument shows as "List`1".
                            if (propInfo.PropertyType.IsGenericType == true)
                            {
                                var sb = new StringBuilder();
                                string typeName = propInfo.PropertyType.GetGenericTypeDefinition().Name;
                                // Generic definition names carry an arity suffix. For example
                                // "List`1" becomes "List", and the result is then shown as
                                // "List<int>". Types nested in a generic class may have no
                                // backtick, and then keep their name as is.
                                int tickIndex = typeName.LastIndexOf("`");
                                sb.Append(tickIndex >= 0 ? typeName.Substring(0, tickIndex) : typeName);
                                sb.Append("<");
                                var argList = propInfo.PropertyType.GetGenericArguments();
                                for (int i = 0; i < argList.Length; i++)
                                {
                                    sb.Append(InnerTypeConvertor.ToTypeName(argList[i].Name));
                                    if (i < argList.Length - 1)
                                    {
                                        sb.Append(", ");
                                    }
                                }
                                sb.Append(">");
                                member.TypeName = sb.ToString();
                            }
                            else
                            {
                                member.TypeName = InnerTypeConvertor.ToTypeName(propInfo.PropertyType.Name);
                            }
                            break;
                        case System.Reflection.MemberTypes.Field:
                            member.MemberKind = MemberData.Kind.Field;
                            break;
                        case System.Reflection.MemberTypes.Method:
                            member.MemberKind = MemberData.Kind.Method;
                            var methodInfo = (System.Reflection.MethodInfo)memberInfo;
                            // Return and parameter types go through ToTypeName without the System
                            // prefix, so only primitive names change, and by-ref parameters keep
                            // the "&" suffix that Type.Name reports.
                            member.TypeName = InnerTypeConvertor.ToTypeName(methodInfo.ReturnType.Name);
                            var paramInfoList = methodInfo.GetParameters();
                            // The two arrays are filled in step, so Params[i] and
                            // ParamsTypeName[i] describe the same parameter; GetMethodText relies
                            // on this.
                            var _params = new string[paramInfoList.Length];
                            var _paramsTypeName = new string[paramInfoList.Length];
                            for (int i = 0; i < paramInfoList.Length; i++)
                            {
                                _params[i] = paramInfoList[i].Name;
                                _paramsTypeName[i] = InnerTypeConvertor.ToTypeName(paramInfoList[i].ParameterType.Name);
                            }
                            member.Params = _params;
                            member.ParamsTypeName = _paramsTypeName;
                            break;
                        // Constructors get no Params or ParamsTypeName, so these stay null.
                        case System.Reflection.MemberTypes.Constructor:
                            member.MemberKind = MemberData.Kind.Constructor;
                            //コンストラクタのクラス名が変なので直しておく
                            member.Name = pInfo.Name;
                            break;
                        default:
                            // Events, nested types and other member kinds are skipped without
                            // being added.
                            continue;
                    }

                    //列挙型だったら value__　フィールド消す
                    if ( pInfo.ElementKind == Kind.Enum && (member.MemberKind != MemberData.Kind.Field || member.Name == "value__"))
                    {
                        // For enums only declared fields other than value__ survive; members of
                        // any other kind are dropped as well.
                        continue;
                    }

                    pInfo.Members.Add(member);
                }

                //トラッシュ中のメンバを削除
                for (int i = pInfo.Members.Count - 1; i >= 0; i--)
                {
                    // Walking backwards lets RemoveAt run without shifting the indexes still to
                    // visit; any member whose name equals a recorded accessor name is removed, not
                    // only the accessor methods.
                    string str = pInfo.Members[i].Name;
                    if (trashTable.ContainsKey(str) == true)
                    {
                        pInfo.Members.RemoveAt(i);
                    }
                }



                pInfoList.Add(pInfo);
            }

            // string.Compare here is culture-sensitive; the resulting order is the order
            // CreateElementNode adds tree nodes in, and it keeps a prefix name such as "A.B" ahead
            // of "A.B.C".
            pInfoList.Sort(
                (AssemblyElementInfo a, AssemblyElementInfo b) =>
                {
                    return string.Compare(a.FullName, b.FullName);
                }
            );



            return pInfoList.ToArray();
        }

        /// <summary>
        /// One member of a type; Params and ParamsTypeName are set only for methods.
        /// </summary>
        public class MemberData
        {
            public Kind MemberKind;
            public AssemblyElementInfo Parent;
            public string Name;
            public string TypeName;
            public string[] Params;
            public string[] ParamsTypeName;

            /// <summary>
            /// Built from the parent type on each read, for example "Ns.Calc.Add"; documentation
            /// full names for methods also omit parameters, so the two can be matched directly.
            /// </summary>
            public string FullName
            {
                get { return Parent.FullName + "." + Name; }
            }

            /// <summary>
            /// Formats the name with typed parameters: Name Add with Params a and b of type int
            /// gives "Add(int a, int b)", and a method without parameters gives "Add()". Only
            /// meaningful for methods, as other kinds leave Params null.
            /// </summary>
            public string GetMethodText()
            {
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < Params.Length; i++)
                {
                    sb.Append(ParamsTypeName[i] + " " + Params[i]);
                    if (i < Params.Length - 1)
                    {
                        sb.Append(", ");
                    }
                }

                return Name + "(" + sb.ToString() + ")";
            }


            public enum Kind
            {
                None,
                Property,
                Field,
                Method,
                Constructor
            }
        }

        public enum Kind
        {
            None,
            Class,
            Interface,
            Enum,
            ValueType
        }
    }

}
