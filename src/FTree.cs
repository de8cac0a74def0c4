/*
 * Builds a character trie from listed words and uses it to find and mask those words inside text.
 * Each node keeps its children sorted by key, so InsertWord and the lookups use binary search
 * instead of a scan. InsertWord flags the node of each word's last character. Process(char[], ...)
 * walks from an offset and reports where the longest listed word ends, and Validate and
 * Process(string) apply that walk at every position.
 */
using System;
using System.Collections.Generic;

public class FTreeHelper
{
    /// <summary>
    /// Returns the existing child with this key, or inserts a new one at its sorted place. After a
    /// miss, mid is the last probed index and picks the slot: for keys 10,20,30 and key 25 the
    /// probes are indexes 1 and 2, mid ends at 1, and 25 &gt; 20 inserts at index 2.
    /// </summary>
    public static FNode BinaryInsert(UInt16 key, List<FNode> childs)
    {
        FNode newNode = null;
        if (childs.Count == 0)
        {
            newNode = new FNode(key);
            childs.Add(newNode);
            return newNode;
        }

        int low = 0;
        int high = childs.Count - 1;
        int mid = childs.Count / 2;

        while (low <= high)
        {
            if (key > childs[mid].key)
            {
                low = mid + 1;
            }
            else if (key < childs[mid].key)
            {
                high = mid - 1;
            }
            else
            {
                return childs[mid];
            }

            // With low 0 and high -1 this gives 0, since integer division truncates toward zero,
            // so mid never goes negative.
            mid = (low + high) / 2;
        }

        newNode = new FNode(key);
        if (key > childs[mid].key)
        {
            childs.Insert(mid + 1, newNode);
        }
        else
        {
            childs.Insert(mid, newNode);
        }

        return newNode;
    }


    /// <summary>
    /// Same search as BinaryInsert without inserting; null on an empty list or a missing key.
    /// </summary>
    public static FNode BinarySearch(int key, List<FNode> childs)
    {
        if (childs.Count == 0)
        {
            return null;
        }

        int low = 0;
        int high = childs.Count - 1;
        int mid = childs.Count / 2;

        while (low <= high)
        {
            if (key > childs[mid].key)
            {
                low = mid + 1;
            }
            else if (key < childs[mid].key)
            {
                high = mid - 1;
            }
            else
            {
                return childs[mid];
            }

            mid = (low + high) / 2;
        }

        return null;
    }
}

public class FNode
{
    public UInt16 key;
    public List<FNode> childs;
    /// <summary>
    /// True when an inserted word ends here; a node can end a word and still have children.
    /// </summary>
    public bool terminated;

    public FNode(UInt16 key)
    {
        this.key = key;
        this.terminated = false;
    }

    public FNode InsertChild(UInt16 key)
    {
        if (childs == null)
        {
            childs = new List<FNode>();
        }

        return FTreeHelper.BinaryInsert(key, childs);
    }

    public FNode BinarySearch(UInt16 key)
    {
        if (childs == null)
        {
            return null;
        }

        return FTreeHelper.BinarySearch(key, childs);
    }
}

public class FTree
{
    public List<FNode> childs = new List<FNode>();

    public FTree()
    {
    }

    public void InsertWord(string word)
    {
        if (string.IsNullOrEmpty(word))
        {
            return;
        }

        char[] chs = word.ToCharArray();

        int offset = 0;
        FNode node = null;

        while (offset < chs.Length)
        {
            UInt16 key = chs[offset++];

            if (node == null)
            {
                node = FTreeHelper.BinaryInsert(key, childs);
                continue;
            }

            node = node.InsertChild(key);
        }

        // node cannot be null here because the empty word returned early.
        node.terminated = true;
    }

    /// <summary>
    /// Returns false as soon as any listed word starts at any offset; empty text counts as valid.
    /// </summary>
    public bool Validate(string word)
    {
        if (string.IsNullOrEmpty(word))
        {
            return true;
        }

        char[] chs = word.ToCharArray();

        for (int offset = 0; offset < chs.Length; offset++)
        {
            int result = 0;

            if (Process(chs, offset, ref result))
            {
                return false;
            }
        }

        return true;
    }

    public string Process(string word)
    {
        if (string.IsNullOrEmpty(word))
        {
            return string.Empty;
        }

        char[] chs = word.ToCharArray();

        int offset = 0;

        while (offset < chs.Length)
        {
            int result = 0;

            if (Process(chs, offset, ref result))
            {
                // result is the index just past the match, so the span [offset, result) is masked
                // and scanning resumes after it.
                while (offset < result)
                {
                    chs[offset++] = '*';
                }

                continue;
            }

            offset++;
        }

        return new string(chs);
    }

    /// <summary>
    /// Keeps walking past a word end, so result holds the end of the longest match; with words ab
    /// and abcd on abcx it returns true with result 2.
    /// </summary>
    public bool Process(char[] chs, int offset, ref int result)
    {
        FNode node = null;

        result = -1;
        int i = offset;

        while (i < chs.Length)
        {
            UInt16 key = chs[i++];

            if (node == null)
            {
                node = FTreeHelper.BinarySearch(key, childs);
            }
            else
            {
                node = node.BinarySearch(key);
            }

            if (node == null)
            {
                break;
            }

            if (node.terminated)
            {
                result = i;
            }
        }

        return !(result == -1);
    }
}
