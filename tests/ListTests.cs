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

    static void Drag(float pixelsPerFrame, int frames)
    {
        EngineDriver.SetPointer(new Vector3(1000f, 500f, 0f), true);
        EngineDriver.RunFrames(1);
        for (int i = 1; i <= frames; i++)
        {
            EngineDriver.SetPointer(new Vector3(1000f + pixelsPerFrame * i, 500f, 0f), true);
            EngineDriver.RunFrames(1);
        }
        EngineDriver.SetPointer(Vector3.zero, false);
        EngineDriver.RunFrames(1);
    }

    static void AtFront(GameObject item, bool front)
    {
        Assert.Equal(front ? 0f : 10f, Mathf.Abs(item.transform.localPosition.x), 0.01f);
        Assert.Equal(front ? -10f : 0f, item.transform.localPosition.z, 0.01f);
    }

    [Fact]
    public void CarouselFocusesTheFrontItemAndSnapsToIt()
    {
        CarouselList carousel = null;
        EngineDriver.Build(() =>
        {
            Make<UIManager>("UI");
            carousel = Make<CarouselList>("Carousel");
        });
        GameObject[] items = new GameObject[4];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new GameObject("Item " + i);
            carousel.AddItem(items[i]);
        }
        Assert.Same(items[0], carousel.GetFocusedItem());
        AtFront(items[0], true);

        Drag(100f, 7);
        Assert.Same(items[1], carousel.GetFocusedItem());
        Assert.True(Mathf.Abs(items[1].transform.localPosition.x) > 1f);
        EngineDriver.RunSeconds(7f);
        AtFront(items[1], true);
        AtFront(items[0], false);

        Drag(-100f, 10);
        Assert.Same(items[0], carousel.GetFocusedItem());
        EngineDriver.RunSeconds(2f);
        AtFront(items[0], true);
        AtFront(items[1], false);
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
        Assert.Equal(new[] { 10f, 115f, 220f }, Lefts(list));
        Assert.Equal(335f, content.sizeDelta.x);

        list.InsertItem(1, d);
        Assert.Equal(new[] { 10f, 115f, 170f, 275f }, Lefts(list));
        Assert.Equal(390f, content.sizeDelta.x);
        Assert.Equal(1, list.IndexOf(d));
        Assert.Equal(2, list.IndexOf(b));

        list.RemoveItem(0);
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
