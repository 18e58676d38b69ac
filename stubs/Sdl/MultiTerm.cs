// Stand-in for MultiTerm's local repository (see README). A termbase is an XML file of the
// stand-in's own format: <Termbase> with an <Index Label="..."/> per language index.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Sdl.MultiTerm.TMO.Interop
{
    public class Application
    {
        public TermbaseRepository LocalRepository { get; } = new TermbaseRepository();
    }

    public class TermbaseRepository
    {
        /// <summary>The local repository needs no sign-in.</summary>
        public void Connect(string userName, string password) { }

        public Termbases Termbases { get; } = new Termbases();
    }

    public class Termbases : IEnumerable
    {
        readonly List<Termbase> termbases = new List<Termbase>();

        /// <summary>Opens the termbase file; a file that isn't one throws.</summary>
        public void Add(string path, string name, string description) => termbases.Add(new Termbase(XElement.Load(path)));

        public IEnumerator GetEnumerator() => termbases.GetEnumerator();
    }

    public class Termbase
    {
        internal Termbase(XElement termbase)
        {
            Definition = new TermbaseDefinition { Indexes = termbase.Elements("Index").Select(x => new Index { Label = (string)x.Attribute("Label") }).ToList() };
        }

        public TermbaseDefinition Definition { get; }
    }

    public class TermbaseDefinition
    {
        public IEnumerable Indexes { get; internal set; }
    }

    public class Index
    {
        public string Label { get; internal set; }
    }
}
