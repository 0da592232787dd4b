/*
 * These types are compiled into the test assembly so the conversion tests can convert them. They
 * include an interface, an abstract base with out, ref and generic parameters, and a subclass with
 * scalar, object, list, dictionary and name-value properties plus a public and a private nested
 * class. A CollectionBase subclass with a typed Add completes the set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

// Sample types that the conversion tests read back out of this assembly.
namespace Samples
{
	public interface IPriced
	{
		decimal Price { get; }
	}

	public abstract class Item : IPriced
	{
		public abstract decimal Price { get; }
		public bool TryDiscount(int percent, out decimal newPrice)
		{
			// Worked case: a Book priced 10 with percent 20 gives newPrice 8 and returns true. A
			// percent of 100 or more returns false.
			newPrice = Price * (100 - percent) / 100;
			return percent < 100;
		}
		public T Pick<T>(T first, ref int count)
		{
			return first;
		}
	}

	public class Book : Item
	{
		public override decimal Price { get { return 10; } }
		public string Title { get { return "t"; } }
		public Shelf Shelf { get { return null; } }
		public List<Book> Sequels { get { return null; } }
		public Dictionary<string, Book> Translations { get { return null; } }
		public NameValueCollection Tags { get { return null; } }

		public class Edition
		{
		}

		private class Draft
		{
		}
	}

	public class Shelf : CollectionBase
	{
		public int Add(Book book)
		{
			return List.Add(book);
		}
	}
}
