/*
 * Dbase is a string-keyed dictionary of arbitrary objects that wraps one inner Dictionary and
 * sends its indexer and Add writes through the virtual Set, and its indexer reads through the
 * virtual Query, so a subclass can intercept them. The generic and non-generic dictionary and
 * collection interfaces are implemented explicitly. Those members either forward to the public
 * methods or cast the inner dictionary to the same interface. Static helpers build a Dbase from
 * JSON or HTTP query text, both through JsonText, and from properties-style text, and ToString
 * writes JSON back.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using Object = System.Object;

namespace Mars.Core
{
public class Dbase : IDictionary<string, object>, System.Collections.IDictionary, System.Collections.IEnumerable, ICollection<KeyValuePair<string, object>>, IEnumerable<KeyValuePair<string, object>>, System.Collections.ICollection
{
	/// <summary>
	/// Backing store for every entry; ImportJson and ImportDbase replace it outright, and the
	/// implicit conversion hands it out, so other code may hold the very same instance.
	/// </summary>
	protected Dictionary< string, Object > data;
	/// <summary>
	/// With ignoreCase true, "Hp" and "hp" are one key; every other constructor uses the default
	/// comparer, so copying a case-insensitive Dbase yields a case-sensitive one.
	/// </summary>
	public Dbase( bool ignoreCase )
	{
		data = new Dictionary< string, Object >( ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal );
	}
	public Dbase()
	{
		data = new Dictionary< string, Object >();
	}
	public Dbase(int capacity)
	{
		data = new Dictionary<string, object>(capacity);
	}
	/// <summary>
	/// A null dict throws on dict.Count before any copying starts.
	/// </summary>
	public Dbase(Dictionary<string, object> dict)
        : this(dict.Count)
	{
		foreach (var kv in dict)
		{
			Set(kv.Key, kv.Value);
		}
	}
	public Dbase(Dbase db)
		: this(db.Count)
	{
		foreach ( KeyValuePair< string, Object > kv in db )
		{
            Set(kv.Key, kv.Value);
		}
	}
	/// <summary>
	/// Reads alternating key/value pairs, skipping a pair whose key is not a string; e.g.
	/// ("a",1,2,3,"b") sets a=1, skips the pair (2,3), and drops the unpaired "b" because the loop
	/// needs i &lt; 4.
	/// </summary>
	public Dbase(params object[] paras)
        : this(paras.Length / 2)
	{
		for ( int i = 0; i < paras.Length - 1; i += 2 )
		{
			if (paras[i] is string)
			{
				string key = paras[i] as string;
                Set(key, paras[i + 1]);
			}
		}
	}
	/// <summary>
	/// Swaps in the parsed dictionary wholesale, so old entries and the ignore-case comparer are
	/// lost and Set is not called for the new keys.
	/// </summary>
	public virtual void ImportJson( string json )
	{
		data = RestoreJson(json).data;
	}
	/// <summary>
	/// Shares the other Dbase's dictionary rather than copying it, so later writes through either
	/// object show up in both.
	/// </summary>
	public void ImportDbase( Dbase db )
	{
		data = db.data;
	}
	/// <summary>
	/// Merges entries in through Set: matching keys are overwritten, other existing keys stay, and
	/// nested values stay shared by reference.
	/// </summary>
	public virtual void CopyDbase( Dbase db )
	{
		foreach ( KeyValuePair< string, Object > kv in db )
		{

			Set( kv.Key, kv.Value );
		}
	}
	/// <summary>
	/// Only nested Dbase values are cloned, recursively; lists, arrays and other reference values
	/// are still shared with the source.
	/// </summary>
	public virtual void DeepCopyDbase( Dbase db )
	{
		foreach ( KeyValuePair< string, Object > kv in db )
		{
			if (kv.Value != null && kv.Value is Dbase)
			{
				Dbase childDbase = kv.Value as Dbase;
				Dbase newChild = new Dbase(childDbase.Count);
				newChild.DeepCopyDbase(childDbase);
				Set(kv.Key, newChild);
			}
			else
			{
				Set(kv.Key, kv.Value);
			}

		}
	}
	/// <summary>
	/// Exposes the live inner dictionary, so edits made through it skip Set.
	/// </summary>
	public static implicit operator Dictionary<string, object> (Dbase db)
	{
		return db.data;
	}
	#region IDictionary Member
	/// <summary>
	/// A key that is not a string throws InvalidCastException from the cast.
	/// </summary>
	void System.Collections.IDictionary.Add( Object key, Object value )
	{
		Add( (string)key, value );
	}
	void System.Collections.IDictionary.Clear()
	{
		Clear();
	}
	Boolean System.Collections.IDictionary.Contains( Object key )
	{
		return ContainsKey( (string)key );
	}
	IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
	{
		return ( (System.Collections.IDictionary)data ).GetEnumerator();
	}
	Boolean System.Collections.IDictionary.IsFixedSize
	{
		get
		{
			return ( (System.Collections.IDictionary)data ).IsFixedSize;
		}
	}
	Boolean System.Collections.IDictionary.IsReadOnly
	{
		get
		{
			return ( (System.Collections.IDictionary)data ).IsReadOnly;
		}
	}
	ICollection System.Collections.IDictionary.Keys
	{
		get
		{
			return ( (System.Collections.IDictionary)data ).Keys;
		}
	}
	void System.Collections.IDictionary.Remove( Object key )
	{
		Remove( (string)key );
	}
	ICollection System.Collections.IDictionary.Values
	{
		get
		{
			return ( (System.Collections.IDictionary)data ).Values;
		}
	}
	/// <summary>
	/// Unlike the public indexer, this one throws KeyNotFoundException for a missing key instead of
	/// returning null.
	/// </summary>
	Object System.Collections.IDictionary.this[Object key]
	{
		get
		{
			if ( !ContainsKey( (string)key ) )
				throw new KeyNotFoundException();
			return Query( (string)key );
		}
		set
		{
			Set( (string)key, value );
		}
	}
	#endregion

	#region ICollection Member

	public Int32 Count
	{
		get
		{
			return ( (System.Collections.ICollection)data ).Count;
		}
	}
	Boolean System.Collections.ICollection.IsSynchronized
	{
		get
		{
			return ( (System.Collections.ICollection)data ).IsSynchronized;
		}
	}
    Object System.Collections.ICollection.SyncRoot
	{
		get
		{
			return ( (System.Collections.ICollection)data ).SyncRoot;
		}
	}
	void System.Collections.ICollection.CopyTo( Array array, Int32 index )
	{
		( (System.Collections.ICollection)data ).CopyTo( array, index );
	}
	#endregion

	#region IEnumerable Member
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return ( (System.Collections.IEnumerable)data ).GetEnumerator();
	}
	#endregion

	#region IDictionary<string,Object> Member

	ICollection<String> System.Collections.Generic.IDictionary<String, Object>.Keys
	{
		get
		{
			return ( (IDictionary<String, Object>)data ).Keys;
		}
	}
    ICollection<Object> System.Collections.Generic.IDictionary<String, Object>.Values
	{
		get
		{
			return ( (IDictionary<String, Object>)data ).Values;
		}
	}
	/// <summary>
	/// Casting to the interface reaches the explicit Keys member, which returns the inner
	/// dictionary's live key collection.
	/// </summary>
	public ICollection<String> Keys
	{
		get
		{
			return ( this as IDictionary<String, Object> ).Keys;
		}
	}
	public ICollection<Object> Values
	{
		get
		{
			return ( this as IDictionary<String, Object> ).Values;
		}
	}
	/// <summary>
	/// A missing key and a key stored with null both read as null here; assigning adds or
	/// overwrites without throwing.
	/// </summary>
	public Object this[String key]
	{
		get
		{
			return Query( key );
		}
		set
		{
			Set( key, value );
		}
	}
	void System.Collections.Generic.IDictionary<String, Object>.Add( String key, Object value )
	{
		Add( key, value );
	}
	bool System.Collections.Generic.IDictionary<String, Object>.ContainsKey( String key )
	{
		return ContainsKey( key );
	}
	bool System.Collections.Generic.IDictionary<String, Object>.Remove( String key )
	{
		return Remove( key );
	}
	bool System.Collections.Generic.IDictionary<String, Object>.TryGetValue( String key, out Object value )
	{
		return TryGetValue( key, out value );
	}
	#endregion

	#region ICollection<KeyValuePair<string,Object>> Member

	Int32 System.Collections.Generic.ICollection<KeyValuePair<String, Object>>.Count
	{
		get
		{
			return ( (ICollection<KeyValuePair<String, Object>>)data ).Count;
		}
	}

	Boolean System.Collections.Generic.ICollection<KeyValuePair<String, Object>>.IsReadOnly
	{
		get
		{
			return ( (ICollection<KeyValuePair<String, Object>>)data ).IsReadOnly;
		}
	}
	void System.Collections.Generic.ICollection<KeyValuePair<String, Object>>.Add( KeyValuePair<String, Object> item )
	{
		Add( item );
	}

	void System.Collections.Generic.ICollection<KeyValuePair<String, Object>>.Clear()
	{
		Clear();
	}

	Boolean System.Collections.Generic.ICollection<KeyValuePair<String, Object>>.Contains( KeyValuePair<String, Object> item )
	{
		return Contains( item );
	}

	void System.Collections.Generic.ICollection<KeyValuePair<String, Object>>.CopyTo( KeyValuePair<String, Object>[] array, Int32 arrayIndex )
	{
		( (ICollection<KeyValuePair<String, Object>>)data ).CopyTo( array, arrayIndex );
	}

	Boolean System.Collections.Generic.ICollection<KeyValuePair<String, Object>>.Remove( KeyValuePair<String, Object> item )
	{
		return Remove( item );
	}
	#endregion

	#region IEnumerable<KeyValuePair<string,Object>> Member
    System.Collections.Generic.IEnumerator<KeyValuePair<String, Object>> System.Collections.Generic.IEnumerable<KeyValuePair<String, Object>>.GetEnumerator()
	{
        return ((System.Collections.Generic.IEnumerable<KeyValuePair<String, Object>>)data).GetEnumerator();
	}
	#endregion


	/// <summary>
	/// Returns null when the key is absent; overrides change what the indexers and the non-generic
	/// indexer return.
	/// </summary>
	public virtual Object Query( String key )
	{
		Object value = null;
		data.TryGetValue( key, out value );
		return value;
	}

	public virtual void Set( String key, Object value )
	{
		data[key] = value;
	}

	public void Add( KeyValuePair<String, Object> item )
	{
		Add( item.Key, item.Value );
	}

	/// <summary>
	/// Goes through Set, so an existing key is overwritten instead of raising the ArgumentException
	/// that Dictionary.Add would throw.
	/// </summary>
	public void Add( String key, Object value )
	{
		Set( key, value );
	}

	public void Clear()
	{
		data.Clear();
	}

	/// <summary>
	/// Compares values with Object.Equals, which means reference equality for types that do not
	/// override Equals.
	/// </summary>
	public Boolean Contains( KeyValuePair<String, Object> item )
	{
		Object value;
		return TryGetValue( item.Key, out value ) && Object.Equals( value, item.Value );
	}

	public Boolean ContainsKey( String key )
	{
		return data.ContainsKey( key );
	}

	/// <summary>
	/// Removes the key only when its stored value also equals the pair's value.
	/// </summary>
	public Boolean Remove( KeyValuePair<String, Object> item )
	{
		return Contains( item ) && Remove( item.Key );
	}

	public Boolean Remove( String key )
	{
		return data.Remove( key );
	}

	public Boolean TryGetValue( String key, out Object value )
	{
		return data.TryGetValue( key, out value );
	}
	private static String LoadConvert( char[] inChars, Int32 off, Int32 len, char[] convtBuf )
	{
		if ( convtBuf.Length < len )
		{
			Int32 newLen = len * 2;
			if ( newLen < 0 )
				newLen = Int32.MaxValue;
			convtBuf = new Char[newLen];
		}
		Char aChar;
		Char[] outar = convtBuf;
		Int32 outLen = 0;
		Int32 end = off + len;
		while ( off < end )
		{
			aChar = inChars[off++];
			// A backslash that is the segment's last character is kept as a literal backslash.
			if ( aChar != '\\' || off == end )
			{
				outar[outLen++] = aChar;
			}
			else
			{
				aChar = inChars[off++];
				if ( aChar == 'u' )
				{
					Int32 value = 0;
					for ( int j = 0; j < 4; j++ )
					{
						aChar = inChars[off++];
						switch ( aChar )
						{
							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
								value = ( value << 4 ) + aChar - '0';
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								value = ( value << 4 ) + 10 + aChar - 'a';
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								value = ( value << 4 ) + 10 + aChar - 'A';
								break;
							default:
								throw new Exception( "Malformed \\uxxxx encoding." );
						}
					}
					outar[outLen++] = (Char)value;
				}
				else
				{
					if ( aChar == 't' ) aChar = '\t';
					else if ( aChar == 'r' ) aChar = '\r';
					else if ( aChar == 'n' ) aChar = '\n';
					else if ( aChar == 'f' ) aChar = '\f';
					outar[outLen++] = aChar;
				}
			}
		}
		return new String( outar, 0, outLen );
	}

	/// <summary>
	/// Parses properties-style text line by line. Each line is trimmed, and blank lines and lines
	/// starting with '#' are skipped. The key ends at the first unescaped '=', ':', space, tab or
	/// form feed. Each value is passed through JsonText.Deserialize before it is stored, and a
	/// repeated key keeps its last value.
	/// </summary>
	public static Dbase RestoreProperties( String text )
	{
		Dbase dic = new Dbase();
		using ( TextReader reader = new StringReader( text ) )
		{
			Char[] convtBuf = new Char[1024];
			Int32 limit;
			Int32 keyLen;
			Int32 valueStart;
			Char c;
			Boolean hasSep;
			Boolean precedingBackslash;
			String line;
			while ( ( line = reader.ReadLine() ) != null )
			{
				// Trimming first lets an indented '#' line count as a comment and keeps leading
				// whitespace out of the key.
				line = line.Trim();
				if ( line.Length == 0 || line[0] == '#' )
					continue;
				limit = line.Length;
				c = ( '\0' );
				keyLen = 0;
				valueStart = limit;
				hasSep = false;
				precedingBackslash = false;
				while ( keyLen < limit )
				{
					c = line[keyLen];
					//need check if escaped.
					if ( ( ( c == '=' ) || ( c == ':' ) ) && ( !precedingBackslash ) )
					{
						valueStart = keyLen + 1;
						hasSep = true;
						break;
					}
					else if ( ( ( c == ' ' ) || ( c == '\t' ) || ( c == '\f' ) ) && ( !precedingBackslash ) )
					{
						valueStart = keyLen + 1;
						break;
					}
					if ( c == '\\' )
						precedingBackslash = !precedingBackslash;
					else
						precedingBackslash = false;
					keyLen++;
				}

				// Skips whitespace before the value and absorbs one '=' or ':' if the key was
				// ended by whitespace. For "name : 5", the key stops at index 4, the ':' at 5 is
				// taken as the separator, and the value starts at index 7.
				while ( valueStart < limit )
				{
					c = line[valueStart];
					if ( ( c != ' ' ) && ( c != '\t' ) && ( c != '\f' ) )
					{
						if ( !hasSep && ( ( c == '=' ) || ( c == ':' ) ) )
						{
							hasSep = true;
						}
						else
							break;
					}
					valueStart++;
				}
				String key = Dbase.LoadConvert( line.ToCharArray(), 0, keyLen, convtBuf );
				String value = Dbase.LoadConvert( line.ToCharArray(), valueStart, limit - valueStart, convtBuf );
				dic.Add( key, JsonText.Deserialize( value ) );
			}
		}
		return dic;
	}

	/// <summary>
	/// Serializes the whole Dbase to JSON text through SaveJson.
	/// </summary>
	public override String ToString()
	{
		return Dbase.SaveJson(this);
	}

	public static Dbase RestoreJson( String json )
	{
        return JsonText.Deserialize<Dbase>(json);
	}

	public static String SaveJson(Dbase db)
	{
		return JsonText.Serialize(db);
	}

	/// <summary>
	/// Splits on '&amp;' and then at the first '=' only, so a value may itself contain '='. A piece
	/// without '=' is skipped. Each value is parsed as JSON into a Dbase with no URL decoding. For
	/// "a={}&amp;b", only "a" is set.
	/// </summary>
	public static Dbase RestoreHttpParam( String param )
	{
		Dbase db = new Dbase();
		if ( string.IsNullOrEmpty( param ) )
			return db;
		String[] plist = param.Split( new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries );
		if ( plist != null && plist.Length > 0 )
		{
			for ( int i = 0; i < plist.Length; i++ )
			{
				String[] pparam = plist[i].Split( new char[] { '=' }, 2 );
				if ( pparam.Length != 2 )
					continue;
				// Goes through the indexer, so a repeated parameter name keeps its last value.
				db[pparam[0]] = RestoreJson( pparam[1] );
			}
		}
		return db;
	}
}
}
