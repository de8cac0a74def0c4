/*
 * Shows a long data list inside a ScrollRect by reusing a fixed pool of item GameObjects, moving
 * and rebinding them as the view scrolls. Assigning Data builds the pool once through
 * onCreateItem. SetBouns then sizes the content and the snap steps, the scroll returns to the
 * start, and ResetItems lays the pool out from data index 0. While scrolling, OnScrollValueChange
 * reads the sign of the position change and ScrollMove moves whole rows or columns from one end of
 * itemList to the other, calling onRefreshItem for the newly bound data. Only one axis is driven,
 * and vertical wins when both are enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class ListViewEx : MonoBehaviour
{
    //item的宽高
    public float ItemWidth;
    public float ItemHeight;
    //间距
    public float ItemSpaceX;
    public float ItemSpaceY;

    /// <summary>
    /// In a vertical list PerColCount is how many items sit side by side in each row. In a
    /// horizontal list PerRowCount is how many are stacked in each column. Only the one matching
    /// the scroll axis is used.
    /// </summary>
    public int PerColCount = 1;
    public int PerRowCount = 1;

    //上下左右缓冲item数
    public int ReservedRow = 3;
    public int ReservedCol = 3;

    /// <summary>
    /// Number of rows (vertical) or columns (horizontal) that fit in the viewport. It sets the pool
    /// size in CreateItems and the number of snap steps in SetBouns.
    /// </summary>
    public int ShowRow;
    public int ShowCol;

    /// <summary>
    /// Owner-supplied callbacks: onCreateItem builds each pooled item, onRefreshItem binds an item
    /// to its element, and onGetItemName optionally renames it. onDisposeItem receives every
    /// content child in PreDestroy. onCreateItem must be set before Data is first assigned, because
    /// the pool is built only then.
    /// </summary>
    public Func<GameObject> onCreateItem;
    public Action<GameObject> onDisposeItem;
    public Action<GameObject, object> onRefreshItem;
    public Func<object, string> onGetItemName;

    /// <summary>
    /// The bound list, read by index through ListViewItem; AddItem and RemoveItem change it in
    /// place.
    /// </summary>
    IList datas;

    /// <summary>
    /// Count of datas as last seen by the Data setter; comparing it with the new count detects a
    /// list that changed size in place.
    /// </summary>
    int dataAmount = 0;
    /// <summary>
    /// Set after the first non-null Data assignment so the pool is built once; ClearAll leaves it
    /// set.
    /// </summary>
    bool isCreateCache = false;

    ScrollRect scroll;
    RectTransform scrollRectTrans;
    RectTransform content;
    /// <summary>
    /// Last normalized positions seen by OnScrollValueChange, whose sign of change gives the scroll
    /// direction. Vertical starts at 1 because 1 is the top in ScrollRect terms.
    /// </summary>
    float verticalNormalizedValue = 1;
    float horizontalNormalizedValue;
    /// <summary>
    /// Recycling thresholds in content units, fixed in Awake from the Reserved counts and the
    /// viewport size at that moment. Example: ItemHeight 100, ItemSpaceY 10, ReservedRow 3 and a
    /// 500-high viewport give a top bound of 330 and a bottom bound of -830.
    /// </summary>
    float Top_Bound_Value;
    float Bottom_Bound_Value;
    float Left_Bound_Value;
    float Right_Bound_Value;

    /// <summary>
    /// itemList holds the active pooled items in ascending, consecutive dataIndex order from first
    /// to last. unUsedItemList holds deactivated items left over when there is less data than pool.
    /// </summary>
    LinkedList<ListViewItem> itemList;
    LinkedList<ListViewItem> unUsedItemList;

    /// <summary>
    /// Normalized positions at which a whole row (vertical) or column (horizontal) lines up with
    /// the start of the view. SetBouns rebuilds them, and the stepping and centring methods use
    /// them.
    /// </summary>
    List<float> verticalNormalizedSteps;
    List<float> horizontalNormalizedSteps;

    int totalRowCount;
    int totalColCount;
    /// <summary>
    /// Current index into the step lists. It is not reset when SetBouns rebuilds the lists, so the
    /// stepping methods clamp values that fall past the end.
    /// </summary>
    int verticalStepIndex;
    int horizontalStepIndex;

    /// <summary>
    /// When true, each created item forwards its drag events to the ScrollRect, so a drag that
    /// starts on an item still scrolls the list.
    /// </summary>
    public bool IsFullSlide = true;

    public Transform ContentTrans
    {
        get { return content; }
    }

    /// <summary>
    /// Item currently bound to data index 0, or null once that row has been recycled away.
    /// </summary>
    public GameObject First
    {
        get { return GetItemByIndex(0); }
    }

    /// <summary>
    /// Item bound to the final data index. It is null unless the view is near the end or all data
    /// fits in the pool.
    /// </summary>
    public GameObject Last
    {
        get 
        {
            if (null == itemList)
                return null;

            return GetItemByIndex(dataAmount - 1); 
        }
    }

    /// <summary>
    /// Caches the ScrollRect on this same GameObject and its content, subscribes to value changes
    /// and fixes the recycling bounds; without a ScrollRect here the content lookup fails.
    /// </summary>
    void Awake()
    {
        itemList = new LinkedList<ListViewItem>();
        unUsedItemList = new LinkedList<ListViewItem>();
        scroll = GetComponent<ScrollRect>();
        scrollRectTrans = this.transform as RectTransform;
        content = scroll.content;
        scroll.onValueChanged.AddListener(OnScrollValueChange);
        Top_Bound_Value = ReservedRow * (ItemHeight + ItemSpaceY);
        Bottom_Bound_Value = -(ReservedRow * (ItemHeight + ItemSpaceY) + scrollRectTrans.rect.height);

        Left_Bound_Value = -ReservedCol * (ItemWidth + ItemSpaceX);
        Right_Bound_Value = ReservedCol * (ItemWidth + ItemSpaceX) + scrollRectTrans.rect.width;

        verticalNormalizedSteps = new List<float>();
        horizontalNormalizedSteps = new List<float>();
    }

    /// <summary>
    /// Assigning a list rebinds the view. If the reference or the count differs from before, the
    /// content is resized, scrolled to the start and the pool relaid from index 0. Otherwise only
    /// the bound items are refreshed and the scroll position is kept.
    /// </summary>
    public IList Data
    {
        get { return datas; }
        set 
        {
            if (datas == null && value != null && !isCreateCache)
            {
                CreateItems();
                isCreateCache = true;
            }
            // Switching from a list to an empty one empties the previous list in place, one
            // element at a time through RemoveItem. Each removal reenters this setter through
            // RefreshData.
            if (datas != null && value != null && value.Count == 0)
            {
                while (datas.Count > 0)
                {
                    RemoveItem(datas[0]);
                }
            }
            // Example: reassigning the same list after two elements were added elsewhere changes
            // the count, so it takes the full reset path.
            if (datas != value || dataAmount != (value == null ? 0 : value.Count))
            {
                datas = value;
                dataAmount = datas == null ? 0 : datas.Count;
                SetBouns(datas == null ? 0 : datas.Count);
                ResetScrollInfo();
                ResetItems();
                RefreshItems();
            }
            else
            {
                RefreshItems();
            }

        }
    }

    /// <summary>
    /// With null data the content collapses to zero and every pooled item moves to unUsedItemList;
    /// the pool itself is kept for the next assignment.
    /// </summary>
    public void ClearAll()
    {
        this.Data = null;
    }

    /// <summary>
    /// Reassigns the same list: a changed count resets the view, while an unchanged count only
    /// refreshes the items in place.
    /// </summary>
    public void RefreshData()
    {
        this.Data = datas;
    }

    /// <summary>
    /// Refreshes only the pooled items whose bound element equals data.
    /// </summary>
    public void RefreshData(object data)
    {
        RefreshItem(data);
    }

    /// <summary>
    /// Hands every child of content, including deactivated pooled items, to onDisposeItem. The
    /// children are collected first, so a callback that destroys or reparents one does not shift
    /// the indices still being walked.
    /// </summary>
    public void PreDestroy()
    {
        if(null == content)
        {
            return;
        }

        GameObject itemGobj = null;
        List<GameObject> destroyItems = new List<GameObject>(content.childCount);
        for (int i = 0; i < content.childCount; i++)
        {
            itemGobj = content.GetChild(i).gameObject;
            destroyItems.Add(itemGobj);
        }
        for(int i = 0; i < destroyItems.Count; i++)
        {
            itemGobj = destroyItems[i];
            if (onDisposeItem != null)
            {
                onDisposeItem(itemGobj);
            }
        }
    }

    /// <summary>
    /// Appends to Data, which must already hold a list. If an idle pooled item exists, it is
    /// activated and bound right after the current last item. Otherwise every item is in use, and
    /// ScrollMove recycles rows toward the new end, which can bind the new element if the view is
    /// scrolled far enough toward the end.
    /// </summary>
    public void AddItem(object data)
    {
        datas.Add(data);
        SetBouns(datas.Count);
        dataAmount++;

        if (unUsedItemList.Count > 0)
        {
            ListViewItem newItem = unUsedItemList.First.Value;
            ListViewItem lastItem = itemList.Count == 0 ? null : itemList.Last.Value;

            newItem.itemTrans.gameObject.SetActive(true);
            // Idle items remain only when all data fit in the pool, so the tail holds the last old
            // index. Example: with indices 0 to 4 bound, the new item gets 5 and sits one cell
            // after item 4.
            newItem.dataIndex = lastItem == null ? 0 : lastItem.dataIndex + 1;
            newItem.itemTrans.anchoredPosition = InsertLastPos(lastItem);

            itemList.AddLast(newItem);
            unUsedItemList.RemoveFirst();
            newItem.RefreshData();
        }
        else
        {
            if (scroll.vertical)
            {
                ScrollMove(Direction.Up);
            }
            else if (scroll.horizontal)
            {
                ScrollMove(Direction.Left);
            }
        }
    }

    /// <summary>
    /// Removes the element and rebuilds through RefreshData, which scrolls to the start when the
    /// count changed, then writes back the normalized position saved beforehand. Positions are
    /// normalized, so the view keeps its relative place rather than its exact row. If data is not
    /// in the list, only a refresh happens.
    /// </summary>
    public void RemoveItem(object data)
    {
        if (datas != null)
        {
            datas.Remove(data);
        }
        float normalizePos = 0;
        if (scroll.vertical)
        {
            normalizePos = scroll.verticalNormalizedPosition;
        }
        else if (scroll.horizontal)
        {
            normalizePos = scroll.horizontalNormalizedPosition;
        }
        RefreshData();
        if (scroll.vertical)
        {
            scroll.verticalNormalizedPosition = normalizePos;
        }
        else if (scroll.horizontal)
        {
            scroll.horizontalNormalizedPosition = normalizePos;
        }
    }

    /// <summary>
    /// Snaps to the step nearest rawValue; a tie keeps the earlier step because the comparison is
    /// strict. Example: 10 rows with ShowRow 4 give steps 1, 5/6, 4/6, 3/6, 2/6, 1/6 and 0, and
    /// rawValue 0.6 snaps to 4/6, step index 2.
    /// </summary>
    public void AdjustVerticalNormalizedPosition(float rawValue)
    {
        int targetStepIndex = 0;
        if (verticalNormalizedSteps.Count == 0)
        {
            return;
        }
        float oldMinDistance = Mathf.Abs(rawValue - verticalNormalizedSteps[targetStepIndex]);
        for (int i = 0; i < verticalNormalizedSteps.Count; i++)
        {
            float dis = Mathf.Abs(rawValue - verticalNormalizedSteps[i]);
            if (dis < oldMinDistance)
            {
                targetStepIndex = i;
                oldMinDistance = dis;
            }
        }
        verticalStepIndex = targetStepIndex;
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[targetStepIndex];

        // Called directly so the pool is moved for the new position within this call; the argument
        // is ignored.
        OnScrollValueChange(Vector2.zero);
    }

    /// <summary>
    /// Horizontal counterpart; horizontal steps run from 0 at the left to 1 at the right.
    /// </summary>
    public void AdjustHorizontalNormalizedPosition(float rawValue)
    {
        int targetStepIndex = 0;
        if (horizontalNormalizedSteps.Count == 0)
        {
            return;
        }
        float oldMinDistance = Mathf.Abs(rawValue - horizontalNormalizedSteps[targetStepIndex]);
        for (int i = 0; i < horizontalNormalizedSteps.Count; i++)
        {
            float dis = Mathf.Abs(rawValue - horizontalNormalizedSteps[i]);
            if (dis < oldMinDistance)
            {
                targetStepIndex = i;
                oldMinDistance = dis;
            }
        }
        horizontalStepIndex = targetStepIndex;
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[targetStepIndex];

        OnScrollValueChange(Vector2.zero);
    }

    /// <summary>
    /// 是否到达顶部边界
    /// </summary>
    public bool IsReachTopBound()
    {
        // Step 0 is normalized position 1, the top, because vertical steps are stored in
        // descending order.
        return verticalStepIndex == 0;
    }

    /// <summary>
    /// 是否到达底部边界
    /// </summary>
    public bool IsReachBottomBound()
    {
        // With no steps there is nowhere to move, so the bottom counts as reached.
        return verticalNormalizedSteps.Count == 0 ? true : verticalStepIndex == verticalNormalizedSteps.Count - 1;
    }

    /// <summary>
    /// 是否到达左边界
    /// </summary>
    public bool IsReachLeftBound()
    {
        // Horizontal step 0 is position 0, the left edge.
        return horizontalStepIndex == 0;
    }

    /// <summary>
    /// 是否到达右边界
    /// </summary>
    public bool IsReachRightBound()
    {
        return horizontalNormalizedSteps.Count == 0 ? true : horizontalStepIndex == horizontalNormalizedSteps.Count - 1;
    }

    /// <summary>
    /// 逐步移到顶部
    /// </summary>
    public void GotoTopByStep()
    {
        // With no steps the index is reset and nothing moves.
        if (verticalNormalizedSteps.Count == 0)
        {
            verticalStepIndex = 0;
            return;
        }
        if (IsReachTopBound())
            return;
        // An index left past the end by a shorter rebuilt step list is clamped to the last step;
        // otherwise it moves one row up. Example: index 7 with 5 steps becomes 4.
        verticalStepIndex = verticalStepIndex >= verticalNormalizedSteps.Count ? verticalNormalizedSteps.Count - 1 : verticalStepIndex - 1;
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[verticalStepIndex];

        OnScrollValueChange(Vector2.zero);
    }

    /// <summary>
    /// 逐步移到底部
    /// </summary>
    public void GotoBottomByStep()
    {
        if (verticalNormalizedSteps.Count == 0)
        {
            verticalStepIndex = 0;
            return;
        }
        if (IsReachBottomBound())
            return;
        // Same clamp; otherwise one row down, toward position 0.
        verticalStepIndex = verticalStepIndex >= verticalNormalizedSteps.Count ? verticalNormalizedSteps.Count - 1 : verticalStepIndex + 1;
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[verticalStepIndex];

        OnScrollValueChange(Vector2.zero);
    }

    /// <summary>
    /// 逐步滚动到左边 
    /// </summary>
    public void GotoLeftByStep()
    {
        if (horizontalNormalizedSteps.Count == 0)
        {
            horizontalStepIndex = 0;
            return;
        }
        if (IsReachLeftBound())
            return;
        // Same clamp as the vertical methods; otherwise one column left.
        horizontalStepIndex = horizontalStepIndex >= horizontalNormalizedSteps.Count ? horizontalNormalizedSteps.Count - 1 : horizontalStepIndex - 1;
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[horizontalStepIndex];

        OnScrollValueChange(Vector2.zero);
    }

    /// <summary>
    /// 逐步滚动到右边
    /// </summary>
    public void GotoRightByStep()
    {
        if (horizontalNormalizedSteps.Count == 0)
        {
            horizontalStepIndex = 0;
            return;
        }
        if (IsReachRightBound())
            return;
        // Same clamp; otherwise one column right, toward position 1.
        horizontalStepIndex = horizontalStepIndex >= horizontalNormalizedSteps.Count ? horizontalNormalizedSteps.Count - 1 : horizontalStepIndex + 1;
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[horizontalStepIndex];

        OnScrollValueChange(Vector2.zero);
    }

    /// <summary>
    /// 选中对应行item，使其处于中间位置
    /// </summary>
    public void SetVerticalCenterItem(int index)
    {
        // index is a data index and itemRowIndex its 1-based row. Lists that fit in ShowRow rows,
        // and rows in the upper half of the view, leave the scroll unchanged. Example: PerColCount
        // 2, ShowRow 5, index 13 give row 7 and step 7 - 3 = 4, showing rows 5 to 9 with row 7 in
        // the middle. With only 8 rows the step is clamped to 3.
        if (totalRowCount <= ShowRow)
            return;
        int itemRowIndex = index / PerColCount + 1;
        if (itemRowIndex < (ShowRow + 1) / 2)
        {
            return;
        }
        int targetStepIndex = itemRowIndex - (ShowRow + 1) / 2;
        verticalStepIndex = targetStepIndex >= verticalNormalizedSteps.Count ? verticalNormalizedSteps.Count - 1 : targetStepIndex;
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[verticalStepIndex];

        OnScrollValueChange(Vector2.zero);
    }

    /// <summary>
    /// 选中对应列item，使其处于中间位置
    /// </summary>
    public void SetHorizontalCenterItem(int index)
    {
        // Same rule along columns, with PerRowCount items per column and ShowCol visible columns.
        if (totalColCount <= ShowCol)
            return;
        int itemColIndex = index / PerRowCount + 1;
        if (itemColIndex < (ShowCol + 1) / 2)
        {
            return;
        }
        int targetStepIndex = itemColIndex - (ShowCol + 1) / 2;
        horizontalStepIndex = targetStepIndex >= horizontalNormalizedSteps.Count ? horizontalNormalizedSteps.Count - 1 : targetStepIndex;
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[horizontalStepIndex];

        OnScrollValueChange(Vector2.zero);
    }

    /// <summary>
    /// Driven by the ScrollRect's change event and by the methods above; it ignores offset and
    /// reads the positions itself. A rise in vertical position (toward the top) maps to Down and a
    /// fall maps to Up. A rise in horizontal position maps to Left and a fall maps to Right. An
    /// unchanged position does nothing.
    /// </summary>
    public void OnScrollValueChange(Vector2 offset)
    {
        if (scroll.vertical)
        {
            if ((scroll.verticalNormalizedPosition - verticalNormalizedValue) > 0)
            {
                ScrollMove(Direction.Down);
                verticalNormalizedValue = scroll.verticalNormalizedPosition;
            }
            else if ((scroll.verticalNormalizedPosition - verticalNormalizedValue) < 0)
            {
                ScrollMove(Direction.Up);
                verticalNormalizedValue = scroll.verticalNormalizedPosition;
            }
        }
        else if (scroll.horizontal)
        {
            if ((scroll.horizontalNormalizedPosition - horizontalNormalizedValue) > 0)
            {
                ScrollMove(Direction.Left);
                horizontalNormalizedValue = scroll.horizontalNormalizedPosition;
            }
            else if ((scroll.horizontalNormalizedPosition - horizontalNormalizedValue) < 0)
            {
                ScrollMove(Direction.Right);
                horizontalNormalizedValue = scroll.horizontalNormalizedPosition;
            }
        }
    }

    /// <summary>
    /// Recycles whole rows or columns until the edge item is back inside its bound, adding the
    /// item's anchored offset to the content's. Example: with a top bound of 330, a first item at y
    /// -220 and content at y 600 give 380, so that row moves to the end. The loop stops once a move
    /// reaches the first or last data index.
    /// </summary>
    void ScrollMove(Direction dir)
    {
        if (itemList.Count == 0)
        {
            return;
        }
        if (scroll.vertical)
        {
            if (dir == Direction.Up)
            {
                while (content.anchoredPosition.y + itemList.First.Value.itemTrans.anchoredPosition.y > Top_Bound_Value)
                {
                    if (!MoveFristItemToLast(PerColCount))
                        break;
                }
            }
            else if (dir == Direction.Down)
            {
                // The opposite case: while the last row lies beyond the bottom bound, it is moved
                // in front of the first row.
                while (content.anchoredPosition.y + itemList.Last.Value.itemTrans.anchoredPosition.y < Bottom_Bound_Value)
                {
                    if (!MoveLastItemToFrist(PerColCount))
                        break;
                }
            }
        }
        else if (scroll.horizontal)
        {
            if (dir == Direction.Left)
            {
                while (content.anchoredPosition.x + itemList.First.Value.itemTrans.anchoredPosition.x < Left_Bound_Value)
                {
                    if (!MoveFristItemToLast(PerRowCount))
                        break;
                }
            }
            else if (dir == Direction.Right)
            {
                while (content.anchoredPosition.x + itemList.Last.Value.itemTrans.anchoredPosition.x > Right_Bound_Value)
                {
                    if (!MoveLastItemToFrist(PerRowCount))
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Rebinds every active pooled item to the element at its current dataIndex.
    /// </summary>
    void RefreshItems()
    {
        LinkedListNode<ListViewItem> itemListNode = itemList.First;
        while (itemListNode != null)
        {
            itemListNode.Value.RefreshData();
            itemListNode = itemListNode.Next;
        }
    }

    void RefreshItem(object data)
    {
        LinkedListNode<ListViewItem> itemListNode = itemList.First;
        while (itemListNode != null)
        {
            itemListNode.Value.RefreshData(data);
            itemListNode = itemListNode.Next;
        }
    }

    /// <summary>
    /// Linear search of the pool. Returns null for an out-of-range index and for an in-range index
    /// not currently bound to any pooled item.
    /// </summary>
    public GameObject GetItemByIndex(int index)
    {
        if (index < 0 || index >= dataAmount)
            return null;
        LinkedListNode<ListViewItem> itemListNode = itemList.First;
        while (itemListNode != null)
        {
            if (itemListNode.Value.dataIndex == index)
            {
                return itemListNode.Value.itemTrans.gameObject;
            }
            itemListNode = itemListNode.Next;
        }

        return null;
    }

    /// <summary>
    /// Compares each item's bound element with data through object.Equals, so null matches a null
    /// element; elements outside the pool are not found.
    /// </summary>
    public GameObject GetItemByData(object data)
    {
        LinkedListNode<ListViewItem> itemListNode = itemList.First;
        while (itemListNode != null)
        {
            if (itemListNode.Value.IsEqualData(data))
            {
                return itemListNode.Value.itemTrans.gameObject;
            }
            itemListNode = itemListNode.Next;
        }

        return null;
    }

    /// <summary>
    /// Builds the pool: the visible rows plus ReservedRow rows on each side, each PerColCount wide.
    /// Example: PerColCount 3, ShowRow 5 and ReservedRow 3 give 3 * (6 + 5) = 33 items. A slot
    /// where onCreateItem is missing or returns null is skipped, so the pool can be smaller.
    /// </summary>
    void CreateItems()
    {
        int itemAmount = 0;
        if (scroll.vertical)
        {
            itemAmount = PerColCount * (ReservedRow * 2 + ShowRow);
        }
        else if (scroll.horizontal)
        {
            itemAmount = PerRowCount * (ReservedCol * 2 + ShowCol);
        }
        for (int i = 0; i < itemAmount; i++)
        {
            GameObject item = null;
            if (onCreateItem != null)
            {
                item = onCreateItem();
                if (IsFullSlide && item != null)
                {
                    // Reuses the item's EventTriggerListener or adds one, then forwards
                    // begin-drag, drag and end-drag to the ScrollRect.
                    EventTriggerListener eventTriggerListener = item.GetComponent<EventTriggerListener>();
                    if (eventTriggerListener == null)
                        eventTriggerListener = item.AddComponent<EventTriggerListener>();
                    eventTriggerListener.onBeginDrag.AddListener((eventData) =>
                    {
                        scroll.OnBeginDrag(eventData);
                    });
                    eventTriggerListener.onDrag.AddListener((eventData) =>
                    {
                        scroll.OnDrag(eventData);
                    });
                    eventTriggerListener.onEndDrag.AddListener((eventData) =>
                    {
                        scroll.OnEndDrag(eventData);
                    });
                }
            }
            if (null != item)
            {
                // dataIndex is provisional here; ResetItems reassigns it and sets the positions.
                item.transform.SetParent(content.transform, false);
                ListViewItem newItem = new ListViewItem(this);
                newItem.dataIndex = i;
                newItem.itemTrans = item.transform as RectTransform;
                newItem.itemTrans.localScale = Vector3.one;
                itemList.AddLast(newItem);
            }
        }
    }

    /// <summary>
    /// Sizes content for all data and rebuilds the step list for the scroll axis. Rows round up: 10
    /// elements with PerColCount 3 make 4 rows, so the height is 4 * ItemHeight + 3 * ItemSpaceY.
    /// </summary>
    void SetBouns(int dataCount)
    {
        if (scroll.vertical)
        {
            verticalNormalizedSteps = new List<float>();
            if (dataCount != 0)
            {
                float newSizeDeltaX = PerColCount * ItemWidth + (PerColCount - 1) * ItemSpaceX;
                int lineCount = (dataCount + PerColCount - 1) / PerColCount;
                float newSizeDeltaY = lineCount * ItemHeight + (lineCount - 1) * ItemSpaceY;

                totalColCount = PerColCount;
                totalRowCount = lineCount;

                content.sizeDelta = new Vector2(newSizeDeltaX, newSizeDeltaY);

                // If all rows fit there is a single step at the top. Otherwise there is one step
                // per row that can be first visible, from 1 down to 0. Example: 7 rows with
                // ShowRow 4 give i_total 3 and steps 1, 2/3, 1/3 and 0.
                if (lineCount <= ShowRow)
                {
                    verticalNormalizedSteps.Add(1);
                }
                else
                {
                    int i_total = lineCount - ShowRow;
                    for (int i = 0; i <= i_total; i++)
                    {
                        verticalNormalizedSteps.Add((i_total - i) / (float)i_total);
                    }
                }
            }
            else
            {
                // With no data the content collapses and the single step is the top; totalRowCount
                // and totalColCount keep their previous values.
                content.sizeDelta = Vector2.zero;
                verticalNormalizedSteps.Add(1);
            }
        }
        else if (scroll.horizontal)
        {
            horizontalNormalizedSteps = new List<float>();
            if (dataCount != 0)
            {
                float newSizeDeltaY = PerRowCount * ItemHeight + (PerRowCount - 1) * ItemSpaceY;
                int lineCount = (dataCount + PerRowCount - 1) / PerRowCount;
                float newSizeDeltaX = lineCount * ItemWidth + (lineCount - 1) * ItemSpaceX;

                totalColCount = lineCount;
                totalRowCount = PerRowCount;

                content.sizeDelta = new Vector2(newSizeDeltaX, newSizeDeltaY);

                // Horizontal steps ascend from 0 (left) to 1 (right), matching the ScrollRect's
                // horizontal normalized position.
                if (lineCount <= ShowCol)
                {
                    horizontalNormalizedSteps.Add(0);
                }
                else
                {
                    int i_total = lineCount - ShowCol;
                    for (int i = 0; i <= i_total; i++)
                    {
                        horizontalNormalizedSteps.Add(i / (float)i_total);
                    }
                }
            }
            else
            {
                content.sizeDelta = Vector2.zero;
                horizontalNormalizedSteps.Add(0);
            }
        }
    }

    /// <summary>
    /// Moves to the start (top or left) and records it as the last seen position, so the jump is
    /// not later read as a scroll; the step index is left unchanged.
    /// </summary>
    void ResetScrollInfo()
    {
        if (scroll.vertical)
        {
            scroll.verticalNormalizedPosition = 1;
            verticalNormalizedValue = scroll.verticalNormalizedPosition;
        }
        else if (scroll.horizontal)
        {
            scroll.horizontalNormalizedPosition = 0;
            horizontalNormalizedValue = scroll.horizontalNormalizedPosition;
        }
    }

    /// <summary>
    /// Matches the active pool to the data count, then lays it out from index 0 in grid order: row
    /// by row in a vertical list, column by column in a horizontal one.
    /// </summary>
    void ResetItems()
    {
        RecoverOrRemoveUnUsedItems();
        if (scroll.vertical)
        {
            int i = 0;
            float itemStartXPos = GetVerticalItemStartXPos();
            
            LinkedListNode<ListViewItem> itemListNode = itemList.First;
            while (itemListNode != null)
            {
                ListViewItem item = itemListNode.Value;
                item.dataIndex = i;

                // Example: PerColCount 3 and i 4 give column 1, row 1, so x is ItemWidth +
                // ItemSpaceX past the start x and y is -(ItemHeight + ItemSpaceY). Index 0 adds no
                // spacing either way.
                int indexX = i % PerColCount;
                int indexY = i / PerColCount;

                float posX = indexX * ItemWidth + (indexX != 0 ? indexX * ItemSpaceX : 0) + itemStartXPos;
                float posY = -(indexY * ItemHeight + (indexY != 0 ? indexY * ItemSpaceY : 0));

                item.itemTrans.anchoredPosition3D = new Vector3(posX, posY, 0);


                i++;
                itemListNode = itemListNode.Next;
            }
        }
        else if (scroll.horizontal)
        {
            int i = 0;

            float itemStartYPos = GetHorizontalItemStartYPos();

            LinkedListNode<ListViewItem> itemListNode = itemList.First;
            while (itemListNode != null)
            {
                ListViewItem item = itemListNode.Value;
                item.dataIndex = i;

                int indexX = i / PerRowCount;
                int indexY = i % PerRowCount;

                float posX = indexX * ItemWidth + (indexX != 0 ? indexX * ItemSpaceX : 0);
                float posY = -(indexY * ItemHeight + (indexY != 0 ? indexY * ItemSpaceY : 0)) + itemStartYPos;

                item.itemTrans.anchoredPosition3D = new Vector3(posX, posY, 0);

                i++;
                itemListNode = itemListNode.Next;
            }
        }
    }

    /// <summary>
    /// x of the first column's centre, measured from the content's horizontal centre. Example:
    /// three 100-wide columns with spacing 10 make content 320 wide, so the start is -160 + 50 =
    /// -110 and the columns sit at -110, 0 and 110.
    /// </summary>
    float GetVerticalItemStartXPos()
    {
        return -content.sizeDelta.x / 2 + ItemWidth / 2;
    }
    /// <summary>
    /// y of the first row's centre, measured from the content's vertical centre, for horizontal
    /// lists.
    /// </summary>
    float GetHorizontalItemStartYPos()
    {
        return content.sizeDelta.y / 2 - ItemHeight / 2;
    }

    /// <summary>
    /// Moves surplus active items from the tail into unUsedItemList, deactivated. Or it pulls idle
    /// items back from that list's head until the data count is matched or none remain.
    /// </summary>
    void RecoverOrRemoveUnUsedItems()
    {
        int itemAmount = datas == null ? 0 : datas.Count;
        if (itemList.Count > itemAmount)
        {
            int removeAmount = itemList.Count - itemAmount;
            for (int i = 0; i < removeAmount; i++)
            {
                ListViewItem removeItem = itemList.Last.Value;
                unUsedItemList.AddLast(removeItem);
                itemList.RemoveLast();
                removeItem.itemTrans.gameObject.SetActive(false);
            }
        }
        else if (itemList.Count < itemAmount)
        {
            int recoverAmount = itemAmount - itemList.Count;
            for (int i = 0; i < recoverAmount; i++)
            {
                if (unUsedItemList.Count <= 0)
                    break;
                ListViewItem recoverItem = unUsedItemList.First.Value;
                itemList.AddLast(recoverItem);
                unUsedItemList.RemoveFirst();
                recoverItem.itemTrans.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Cell just before frist in data order. In a vertical list, an item in column 0 has its
    /// predecessor in the last column of the row above, and any other item has it one column left.
    /// Example: PerColCount 3 with frist at index 6 puts the new item in column 2, one row pitch
    /// higher.
    /// </summary>
    Vector2 InsertFristPos(ListViewItem frist)
    {
        float x = 0f;
        float y = 0f;
        if (scroll.vertical)
        {
            if (frist.dataIndex % PerColCount == 0)
            {
                x = (PerColCount - 1) * (ItemWidth + ItemSpaceX) + GetVerticalItemStartXPos();
                y = frist.itemTrans.anchoredPosition.y + (ItemSpaceY + ItemHeight);
            }
            else
            {
                x = frist.itemTrans.anchoredPosition.x - (ItemSpaceX + ItemWidth);
                y = frist.itemTrans.anchoredPosition.y;
            }
        }
        else if (scroll.horizontal)
        {
            // Horizontal: an item in the top row has its predecessor at the bottom of the column
            // to the left, and any other item has it one row higher.
            if (frist.dataIndex % PerRowCount == 0)
            {
                x = frist.itemTrans.anchoredPosition.x - (ItemSpaceX + ItemWidth);
                y = -(PerRowCount - 1) * (ItemHeight + ItemSpaceY) + GetHorizontalItemStartYPos();
            }
            else
            {
                x = frist.itemTrans.anchoredPosition.x;
                y = frist.itemTrans.anchoredPosition.y + (ItemSpaceY + ItemHeight);
            }
        }

        return new Vector2(x, y);
    }

    /// <summary>
    /// Cell just after last in data order; null means an empty pool, so the first cell is used. A
    /// vertical item in the last column wraps to column 0 of the next row. A horizontal item in the
    /// bottom row wraps to the top of the next column.
    /// </summary>
    Vector2 InsertLastPos(ListViewItem last)
    {
        float x = 0f;
        float y = 0f;
        if (scroll.vertical)
        {
            if (last == null)
            {
                x = GetVerticalItemStartXPos();
                y = 0;
            }
            else if (last.dataIndex % PerColCount == PerColCount - 1)
            {
                x = GetVerticalItemStartXPos();
                y = last.itemTrans.anchoredPosition.y - (ItemSpaceY + ItemHeight);
            }
            else
            {
                x = last.itemTrans.anchoredPosition.x + ItemSpaceX + ItemWidth;
                y = last.itemTrans.anchoredPosition.y;
            }
        }
        else if (scroll.horizontal)
        {
            if (last == null)
            {
                x = 0;
                y = GetHorizontalItemStartYPos();
            }
            else if (last.dataIndex % PerRowCount == PerRowCount - 1)
            {
                x = last.itemTrans.anchoredPosition.x + (ItemSpaceX + ItemWidth);
                y = GetHorizontalItemStartYPos();
            }
            else
            {
                x = last.itemTrans.anchoredPosition.x;
                y = last.itemTrans.anchoredPosition.y - (ItemSpaceY + ItemHeight);
            }
        }

        return new Vector2(x, y);
    }

    /// <summary>
    /// Moves up to count items from head to tail, each taking the next data index and rebinding.
    /// Returns false once the tail holds the last data index, possibly after moving part of a row,
    /// which ends the ScrollMove loop.
    /// </summary>
    bool MoveFristItemToLast(int count)
    {
        for (int i = 0; i < count; i++)
        {
            ListViewItem firstItem = itemList.First.Value;
            ListViewItem lastItem = itemList.Last.Value;
            if (lastItem.dataIndex + 1 >= Data.Count)
                return false;

            //内容改动
            firstItem.itemTrans.anchoredPosition = InsertLastPos(lastItem);
            firstItem.dataIndex = lastItem.dataIndex + 1;

            itemList.RemoveFirst();
            itemList.AddLast(firstItem);
            firstItem.RefreshData();
        }
        return true;
    }

    /// <summary>
    /// Mirror of the above: tail items go in front of the head with the previous index, returning
    /// false once the head holds index 0.
    /// </summary>
    bool MoveLastItemToFrist(int count)
    {
        for (int i = 0; i < count; i++)
        {
            ListViewItem firstItem = itemList.First.Value;
            ListViewItem lastItem = itemList.Last.Value;
            if (firstItem.dataIndex <= 0)
                return false;

            lastItem.itemTrans.anchoredPosition = InsertFristPos(firstItem);
            lastItem.dataIndex = firstItem.dataIndex - 1;

            itemList.RemoveLast();
            itemList.AddFirst(lastItem);
            lastItem.RefreshData();
        }
        return true;
    }

    /// <summary>
    /// Pairs one pooled RectTransform with the data index it shows, reading the element through
    /// parent.Data.
    /// </summary>
    public class ListViewItem
    {
        public int dataIndex;
        public RectTransform itemTrans;

        ListViewEx parent;

        public ListViewItem(ListViewEx parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Out-of-range indices never match; otherwise static object.Equals compares, so nulls are
        /// handled.
        /// </summary>
        public bool IsEqualData(object data)
        {
            if (dataIndex < 0 || dataIndex >= parent.Data.Count)
                return false;
            return Equals(parent.Data[dataIndex], data);
        }

        /// <summary>
        /// Skips an index outside the current list. onRefreshItem runs before onGetItemName renames
        /// the item.
        /// </summary>
        public void RefreshData()
        {
            if (dataIndex < 0 || dataIndex >= parent.Data.Count)
                return;
            object data = parent.Data[dataIndex];
            if (parent.onRefreshItem != null)
                parent.onRefreshItem(itemTrans.gameObject, data);
            if (parent.onGetItemName != null)
                itemTrans.gameObject.name = parent.onGetItemName(data);
        }
        /// <summary>
        /// Refreshes only if the current element equals data by the element's own Equals, and
        /// passes the stored element on.
        /// </summary>
        public void RefreshData(object data)
        {
            if (dataIndex < 0 || dataIndex >= parent.Data.Count)
                return;
            object oldData = parent.Data[dataIndex];
            if (!oldData.Equals(data))
                return;
            if (parent.onRefreshItem != null)
                parent.onRefreshItem(itemTrans.gameObject, oldData);
            if (parent.onGetItemName != null)
                itemTrans.gameObject.name = parent.onGetItemName(oldData);
        }
    }

    /// <summary>
    /// Up and Left move head items to the tail, toward later data; Down and Right move tail items
    /// to the head.
    /// </summary>
    enum Direction
    {
        Left,
        Right,
        Up,
        Down
    };
}
