// Stand-in for Aspose.Words (paid, not served): only the members dalrimex.Reporting calls, on an
// in-memory tree.
using System.Text.RegularExpressions;
using Aspose.Words.Fields;
using Aspose.Words.Replacing;
using HtmlAgilityPack;

namespace Aspose.Words
{
    public enum SaveFormat { Docx, Pdf }
    public enum HeaderFooterType { HeaderPrimary, FooterPrimary }

    public abstract class Node(Document document)
    {
        public Document Document => document ?? (Document)this;
        public CompositeNode ParentNode { get; internal set; }

        public abstract string GetText();
    }

    public abstract class CompositeNode(Document document) : Node(document)
    {
        internal readonly List<Node> Children = [];

        public override string GetText() => string.Concat(Children.Select(child => child.GetText()));

        internal T Insert<T>(int index, T node) where T : Node
        {
            node.ParentNode = this;
            Children.Insert(index, node);
            return node;
        }

        public void InsertBefore(Node newChild, Node refChild) => Insert(Children.IndexOf(refChild), newChild);
    }

    public class NodeCollection<T>(CompositeNode parent) where T : Node
    {
        public int Count => parent.Children.OfType<T>().Count();
        public T this[int index] => parent.Children.OfType<T>().ElementAt(index);

        public void Add(T node) => parent.Insert(parent.Children.Count, node);
        public T[] ToArray() => parent.Children.OfType<T>().ToArray();
    }

    public class Document : CompositeNode
    {
        public Document() : base(null)
        {
            Sections.Add(new Section(this));
            Sections[0].EnsureMinimum();
        }

        public NodeCollection<Section> Sections => new(this);
    }

    public class PageSetup
    {
        public double LeftMargin { get; set; } = 72;
        public double RightMargin { get; set; } = 72;
    }

    public class Section(Document document) : CompositeNode(document)
    {
        public PageSetup PageSetup { get; } = new();
        public Body Body => Children.OfType<Body>().FirstOrDefault();
        public HeaderFooterCollection HeadersFooters => new(this);

        public void EnsureMinimum()
        {
            var body = Body ?? Insert(0, new Body(Document));
            if (body.Paragraphs.Count == 0) body.Paragraphs.Add(new Paragraph(Document));
        }
    }

    public class HeaderFooterCollection(Section section)
    {
        public HeaderFooter this[HeaderFooterType type] =>
            section.Children.OfType<HeaderFooter>().FirstOrDefault(story => story.HeaderFooterType == type);
    }

    public abstract class Story(Document document) : CompositeNode(document)
    {
        public NodeCollection<Paragraph> Paragraphs => new(this);
        public Range Range => new(this);
    }

    public class Body(Document document) : Story(document);

    public class HeaderFooter(Document document, HeaderFooterType type) : Story(document)
    {
        public HeaderFooterType HeaderFooterType { get; } = type;
    }

    public class Paragraph(Document document) : CompositeNode(document)
    {
        public NodeCollection<Run> Runs => new(this);

        public override string GetText() => base.GetText() + "\r";
    }

    public class Font
    {
        public double Size { get; set; } = 12;
    }

    public class Run(Document document, string text) : Node(document)
    {
        public string Text { get; set; } = text;
        public Font Font { get; } = new();

        /// <summary>
        /// Only the text and font size are copied, and isCloneChildren is ignored. Aspose.Words
        /// clones a run with all of its formatting.
        /// </summary>
        public Node Clone(bool isCloneChildren) => new Run(Document, Text) { Font = { Size = Font.Size } };

        public override string GetText() => Text;
    }

    public class Range(Story story)
    {
        /// <summary>Replaces literal text run by run.</summary>
        public void Replace(string pattern, string replacement, FindReplaceOptions options)
        {
            var regex = new Regex(Regex.Escape(pattern));
            // A match that spans two runs is never found. Aspose.Words finds text across run
            // boundaries.
            foreach (var run in story.Paragraphs.ToArray().SelectMany(paragraph => paragraph.Runs.ToArray()))
                for (var match = regex.Match(run.Text); match.Success;)
                {
                    // Counted from the run's end: the callback may split off the text before the match.
                    var fromEnd = run.Text.Length - match.Index;
                    // The match is replaced whatever the callback returns. Aspose.Words skips the
                    // match or stops the search when the callback returns Skip or Stop.
                    options.ReplacingCallback?.Replacing(new ReplacingArgs(run, match));
                    var start = run.Text.Length - fromEnd;
                    run.Text = run.Text[..start] + replacement + run.Text[(start + match.Length)..];
                    match = regex.Match(run.Text, start + replacement.Length);
                }
        }
    }

    public class DocumentBuilder
    {
        private static readonly HashSet<string> Blocks = ["p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li"];
        private Paragraph paragraph;
        private int offset;

        public DocumentBuilder(Document document)
        {
            Document = document;
            MoveToSection(0);
        }

        public Document Document { get; }

        public Section CurrentSection
        {
            get
            {
                Node node = paragraph;
                while (node is not Section) node = node.ParentNode;
                return (Section)node;
            }
        }

        public void MoveToSection(int sectionIndex) => MoveToStart(Document.Sections[sectionIndex].Body);

        /// <summary>Makes the header or footer when the current section has none.</summary>
        public void MoveToHeaderFooter(HeaderFooterType headerFooterType)
        {
            var section = CurrentSection;
            MoveToStart(section.HeadersFooters[headerFooterType]
                ?? section.Insert(section.Children.Count, new HeaderFooter(Document, headerFooterType)));
        }

        public void MoveTo(Node node)
        {
            paragraph = (Paragraph)node.ParentNode;
            offset = paragraph.Children.IndexOf(node);
        }

        /// <summary>Each block element starts a paragraph, each text node is a run.</summary>
        public void InsertHtml(string html)
        {
            var page = new HtmlDocument();
            page.LoadHtml(html);
            InsertHtml(page.DocumentNode);
        }

        /// <summary>
        /// updateField is ignored here. Aspose.Words computes the field's result when it is true.
        /// </summary>
        public Field InsertField(FieldType fieldType, bool updateField) =>
            paragraph.Insert(offset++, new Field(Document, fieldType));

        /// <summary>
        /// Only text and paragraph breaks survive. Inline tags such as b, and heading tags, add no
        /// formatting here, unlike Aspose.Words, which imports their styles.
        /// </summary>
        private void InsertHtml(HtmlNode node)
        {
            if (Blocks.Contains(node.Name) && offset > 0)
            {
                var next = paragraph.ParentNode.Insert(paragraph.ParentNode.Children.IndexOf(paragraph) + 1, new Paragraph(Document));
                foreach (var child in paragraph.Children[offset..]) next.Insert(next.Children.Count, child);
                paragraph.Children.RemoveRange(offset, paragraph.Children.Count - offset);
                (paragraph, offset) = (next, 0);
            }
            if (node is HtmlTextNode text && !string.IsNullOrWhiteSpace(text.Text))
                paragraph.Insert(offset++, new Run(Document, HtmlEntity.DeEntitize(text.Text)));
            foreach (var child in node.ChildNodes) InsertHtml(child);
        }

        private void MoveToStart(Story story)
        {
            paragraph = story.Paragraphs.Count > 0 ? story.Paragraphs[0] : story.Insert(0, new Paragraph(Document));
            offset = 0;
        }
    }
}

namespace Aspose.Words.Fields
{
    public enum FieldType { FieldPage }

    /// <summary>One node; its text is its code between Word's field characters, with no result.</summary>
    public class Field(Document document, FieldType type) : Node(document)
    {
        public FieldType Type { get; } = type;

        public override string GetText() => $"\u0013 {Type.ToString()["Field".Length..].ToUpperInvariant()} \u0014\u0015";
    }
}

namespace Aspose.Words.Replacing
{
    public enum ReplaceAction { Replace }

    public interface IReplacingCallback
    {
        ReplaceAction Replacing(ReplacingArgs args);
    }

    public class FindReplaceOptions
    {
        public IReplacingCallback ReplacingCallback { get; set; }
    }

    public class ReplacingArgs(Node matchNode, Match match)
    {
        public Node MatchNode { get; } = matchNode;
        public Match Match { get; } = match;
        public int MatchOffset => Match.Index;
    }
}
