/*
 * Checks that a ScrollList lays its items out in a row, where each add, insert or remove moves the
 * later items, resizes the scroll content and updates IndexOf. Item builds 40-high RectTransform
 * objects of a given width, and Lefts reads each item's x position in list order.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ListTests : TestWorld
{
    static GameObject Item(string name, float width)
    {
        GameObject item = new GameObject(name, typeof(RectTransform));
        ((RectTransform)item.transform).sizeDelta = new Vector2(width, 40f);
        return item;
    }

    static float[] Lefts(ScrollList list)
    {
        float[] lefts = new float[list.Count()];
        for (int i = 0; i < lefts.Length; i++)
        {
            lefts[i] = ((RectTransform)list.GetItem(i).transform).anchoredPosition.x;
        }
        return lefts;
    }

    [Fact]
    public void ScrollListLaysOutOnAddInsertAndRemove()
    {
        ScrollList list = null;
        EngineDriver.Build(() =>
        {
            list = Make<ScrollList>("List", typeof(RectTransform));
            list.m_padding = 10f;
            list.m_additionalItemSpacing = 5f;
        });
        RectTransform content = list.GetComponent<ScrollRect>().content;
        GameObject a = Item("A", 100f), b = Item("B", 100f), c = Item("C", 100f), d = Item("D", 50f);
        list.AddItem(a);
        list.AddItem(b);
        list.AddItem(c);
        // With 10 padding and 5 extra spacing, each left is the previous left plus its width plus
        // 5: 10, then 10+100+5 = 115, then 220, and the content ends up 335 wide.
        Assert.Equal(new[] { 10f, 115f, 220f }, Lefts(list));
        Assert.Equal(335f, content.sizeDelta.x);

        list.InsertItem(1, d);
        // D is 50 wide, so B moves to 115+50+5 = 170 and C to 275.
        Assert.Equal(new[] { 10f, 115f, 170f, 275f }, Lefts(list));
        Assert.Equal(390f, content.sizeDelta.x);
        Assert.Equal(1, list.IndexOf(d));
        Assert.Equal(2, list.IndexOf(b));

        list.RemoveItem(0);
        // The removed item's object is expected to be destroyed, and Unity's overloaded equality
        // makes a destroyed object compare equal to null.
        Assert.True(a == null);
        Assert.Equal(new[] { 10f, 65f, 170f }, Lefts(list));
        Assert.Equal(285f, content.sizeDelta.x);
        Assert.Equal(1, list.IndexOf(b));
        Assert.Equal(-1, list.IndexOf(Item("E", 100f)));

        list.RemoveItem(d);
        Assert.Equal(new[] { 10f, 115f }, Lefts(list));
        Assert.Equal(0, list.IndexOf(b));
    }
}
