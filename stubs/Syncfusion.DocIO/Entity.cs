// Stands in for the entity base of Syncfusion.DocIO.DLS (package Syncfusion.Xamarin.DocIO):
// IEntity, Entity, EntityType and EntityCollection as DocIOTools walks them. Each entity is a view
// over one element of the document's WordprocessingML, always the same object for the same element
// (so the app can compare them), and a collection is read live from the XML, so edits show at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Syncfusion.DocIO.DLS
{
    public enum EntityType
    {
        Section, TextBody, HeaderFooter, Paragraph, TextRange, Field, Picture,
        Table, TableRow, TableCell, Shape, AutoShape, GroupShape, ChildShape, ChildGroupShape,
    }

    public interface IEntity
    {
        EntityType EntityType { get; }
    }

    public abstract class Entity : IEntity
    {
        internal Entity(WordDocument document, XElement element)
        {
            Document = document;
            if (element != null)
                Attach(element);
        }

        internal WordDocument Document { get; }
        internal XElement Element { get; private set; }

        /// <summary>Makes this entity the view over <paramref name="element"/>.</summary>
        private protected void Attach(XElement element)
        {
            Element = element;
            element.AddAnnotation(this);
        }

        public abstract EntityType EntityType { get; }

        /// <summary>The entity over <paramref name="element"/>, made once.</summary>
        internal static T Of<T>(XElement element, Func<T> create) where T : Entity => element.Annotation<T>() ?? create();

        /// <summary>The entities of a block container (body, cell, text box, header): paragraphs and tables.</summary>
        internal static IEnumerable<Entity> Blocks(WordDocument document, XElement container)
        {
            foreach (var child in container.Elements())
            {
                if (child.Name == W.N("p"))
                    yield return Of(child, () => new WParagraph(document, child));
                else if (child.Name == W.N("tbl"))
                    yield return Of(child, () => new WTable(document, child));
                else if (child.Name == W.N("sdt") && child.Element(W.N("sdtContent")) is XElement content)
                    foreach (var inner in Blocks(document, content))
                        yield return inner;
            }
        }
    }

    public class EntityCollection : IEnumerable<Entity>
    {
        readonly Func<IEnumerable<Entity>> items;

        internal EntityCollection(Func<IEnumerable<Entity>> items)
        {
            this.items = items;
        }

        public int Count => items().Count();

        public Entity this[int index] => items().ElementAt(index);

        public Entity LastItem => items().LastOrDefault();

        public int IndexOf(IEntity entity) => items().TakeWhile(e => !ReferenceEquals(e, entity)).Count() is int i && i < Count ? i : -1;

        /// <summary>Takes the entity out of the document.</summary>
        public void RemoveAt(int index) => this[index].Element.Remove();

        /// <summary>Takes every entity of the collection out of the document.</summary>
        public void Clear()
        {
            foreach (var entity in items().ToList())
                entity.Element.Remove();
        }

        public IEnumerator<Entity> GetEnumerator() => items().ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
