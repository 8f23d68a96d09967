/*
 * Keeps a playlist in one shuffled linked list with a cursor node: nodes before the cursor and the
 * cursor itself count as played, and nodes after it count as unplayed. MoveNext and MovePrevious
 * walk the cursor and wrap at the ends only when forced. Insert puts at most half of the new items
 * into the unplayed part and the rest into the played part, each at a random position. Remove
 * moves the cursor off a node before unlinking it.
 */
using RalnoBex.ViewModels;

namespace RalnoBex.Utilities;

/// <summary>
/// 随机播放策略：
/// 
/// 前进：取前段已播放歌曲前往。
/// 
/// </summary>
class ShuffleListHelper
{
    private const double MAX_UNPLAY_RATIO = 0.5;

    public void Initialize(IEnumerable<PlaylistItemModel> items)
    {
        Clear();

        // Sorting by a random key shuffles the items; Clear has reset the cursor, so the first
        // MoveNext lands on the first node.
        foreach (PlaylistItemModel item in items.OrderBy(_ => RANDOM.Next()))
        {
            LIST.AddLast(item);
        }
    }

    public void Clear()
    {
        LIST.Clear();
        _currentNode = null;
    }

    /// <summary>
    /// With no cursor, starts from the last node. At the first node it wraps to the last only when
    /// force is set; otherwise it returns null and the cursor stays where it is.
    /// </summary>
    public PlaylistItemModel? MovePrevious(bool force)
    {
        if (_currentNode is null)
        {
            if (LIST.Count == 0)
                return null;

            _currentNode = LIST.Last;
        }
        else
        {
            if (_currentNode.Previous is not null)
            {
                _currentNode = _currentNode.Previous;
            }
            else if (force)
            {
                _currentNode = LIST.Last;
            }
            else
            {
                return null;
            }
        }

        return _currentNode?.Value;
    }

    /// <summary>
    /// Mirrors MovePrevious: starts at the first node and wraps from the last node to the first.
    /// </summary>
    public PlaylistItemModel? MoveNext(bool force)
    {
        if (_currentNode is null)
        {
            if (LIST.Count == 0)
                return null;

            _currentNode = LIST.First;
        }
        else
        {
            if (_currentNode.Next is not null)
            {
                _currentNode = _currentNode.Next;
            }
            else if (force)
            {
                _currentNode = LIST.First;
            }
            else
            {
                return null;
            }
        }

        return _currentNode?.Value;
    }

    public void ChangeCurrentNode(PlaylistItemModel item)
    {
        // Find takes the first node whose value equals item; an item not in the list leaves the
        // cursor unchanged.
        var node = LIST.Find(item);
        if (node is null)
            return;

        _currentNode = node;
    }

    public void Insert(IReadOnlyList<PlaylistItemModel> items)
    {
        if (items.Count == 0)
            return;

        // For example, 5 new items with 3 unplayed gives min(3, floor(2.5)) = 2 items after the
        // cursor and 3 before it. With no cursor nothing counts as unplayed, so every item goes to
        // the played part.
        int allowed = Math.Min(CountUnplayed(),
            (int)Math.Floor(items.Count * MAX_UNPLAY_RATIO));

        var shuffled = items.OrderBy(_ => RANDOM.Next()).ToArray();

        InsertIntoUnplayed(shuffled.Take(allowed));
        InsertIntoPlayed(shuffled.Skip(allowed));
    }

    public void Remove(PlaylistItemModel item)
    {
        var node = LIST.Find(item);
        if (node is null)
            return;

        // The cursor moves to the following node, or to the preceding one at the end of the list,
        // before the node is unlinked.
        if (node == _currentNode)
            _currentNode = node.Next ?? node.Previous;

        LIST.Remove(node);
    }

    private int CountUnplayed()
    {
        int c = 0;
        for (var n = _currentNode?.Next; n != null; n = n.Next)
            c++;
        return c;
    }

    private void InsertIntoUnplayed(IEnumerable<PlaylistItemModel> items)
    {
        foreach (var item in items)
        {
            // Candidates run from the node after the cursor to the last node, and each item is
            // added before the picked node, so it never lands after the last node. With no
            // unplayed node the item is appended. The pick is recomputed for each item, so items
            // inserted earlier are candidates too.
            var node = PickRandomNode(_currentNode?.Next, LIST.Last);
            if (node is not null)
            {
                LIST.AddBefore(node, item);
            }
            else
            {
                LIST.AddLast(item);
            }
        }
    }

    private void InsertIntoPlayed(IEnumerable<PlaylistItemModel> items)
    {
        foreach (var item in items)
        {
            // Items go before a random node between the first node and the cursor itself, so they
            // always end up before the cursor. With no cursor or an empty list, the item is
            // prepended.
            var node = PickRandomNode(LIST.First, _currentNode);
            if (node is not null)
            {
                LIST.AddBefore(node, item);
            }
            else
            {
                LIST.AddFirst(item);
            }
        }
    }

    private static LinkedListNode<PlaylistItemModel>? PickRandomNode(
        LinkedListNode<PlaylistItemModel>? start,
        LinkedListNode<PlaylistItemModel>? end)
    {
        // Collects nodes from start up to end, or up to the list's end if end is never reached,
        // and picks one uniformly.
        if (start == null || end == null)
            return null;

        var candidates = new List<LinkedListNode<PlaylistItemModel>>();
        for (var n = start; n != null; n = n.Next)
        {
            candidates.Add(n);
            if (n == end)
                break;
        }

        return candidates.Count == 0 ? null : candidates[Random.Shared.Next(candidates.Count)];
    }

    readonly Random RANDOM = new Random();
    readonly LinkedList<PlaylistItemModel> LIST = [];
    LinkedListNode<PlaylistItemModel>? _currentNode;
}
