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

        /// <summary>The local repository keeps no termbase once disconnected.</summary>
        public void Disconnect() => Termbases.Clear();

        public Termbases Termbases { get; } = new Termbases();
    }

    public class Termbases
    {
        readonly List<Termbase> termbases = new List<Termbase>();

        /// <summary>Opens the termbase file; a file that isn't one throws.</summary>
        public void Add(string path, string name, string description) => termbases.Add(new Termbase(path, XElement.Load(path)));

        /// <summary>An added termbase by its path.</summary>
        public Termbase this[object index] => termbases.First(x => x.Path == (string)index);

        internal void Clear() => termbases.Clear();
    }

    public class Termbase
    {
        internal Termbase(string path, XElement termbase)
        {
            Path = path;
            Definition = new TermbaseDefinition { Indexes = termbase.Elements("Index").Select(x => new Index { Label = (string)x.Attribute("Label") }).ToList() };
        }

        internal string Path { get; }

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
