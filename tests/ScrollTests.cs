/*
 * Checks the scrolling background and ground tiles. Their speed grows over time up to a cap, and
 * segments that leave on the left are moved behind the rightmost one.
 */
using UnityEngine;
using Xunit;

public class ScrollTests : Game
{
    static float X(string name) => GameObject.Find(name).transform.position.x;

    [Fact]
    public void Background_moves_left_faster_over_time_and_wraps_segments_to_the_right_end()
    {
        Load("GameScene1");
        AdvancedInfiniteScroll scroll = Find<AdvancedInfiniteScroll>();
        scroll.backgroundLayers[0].scrollFactor = 0.5f;
        Run(1f);
        // After about 1 s the speed is 5.1 and layer 0, at half speed, is about 2.52 left. After 7
        // more seconds the two 20-wide segments have swapped order.
        Assert.Equal(5.1f, scroll.GetCurrentScrollSpeed(), 2);
        Assert.InRange(X("Background_0"), -2.53f, -2.52f);
        Assert.Equal(20f, X("Background_1") - X("Background_0"), 3);
        Run(7f);
        Assert.Equal(20f, X("Background_0") - X("Background_1"), 3);
        scroll.SetScrollSpeed(2f);
        scroll.IncreaseScrollSpeed(1f);
        Assert.Equal(3f, scroll.GetCurrentScrollSpeed());
        scroll.ResetAcceleration();
        Run(1f);
        // Set to 2 and raised by 1, the speed reads 3. After ResetAcceleration and 1 s it is 3.1.
        Assert.Equal(3.1f, scroll.GetCurrentScrollSpeed(), 2);
    }

    [Fact]
    public void Background_speed_stops_at_the_maximum()
    {
        Load("GameScene1");
        Run(0.1f);
        AdvancedInfiniteScroll scroll = Find<AdvancedInfiniteScroll>();
        scroll.SetScrollSpeed(19.95f);
        scroll.ResetAcceleration();
        Run(1f);
        // From 19.95, one more second would pass 20, but the speed stops at 20.
        Assert.Equal(20f, scroll.GetCurrentScrollSpeed());
    }

    [Fact]
    public void Ground_tiles_move_left_and_one_past_the_left_edge_goes_behind_the_rightmost()
    {
        Load("GameScene1");
        Run(1f);
        Assert.Equal(-5f, X("Tilemap_1"), 3);
        Run(0.3f);
        // Tilemap_1 is at -5 after about 1 s. By about 1.3 s Tilemap_0 has wrapped to 5.75 right
        // of Tilemap_2.
        Assert.Equal(X("Tilemap_2") + 5.75f, X("Tilemap_0"), 3);
    }
}
