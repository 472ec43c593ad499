/*
 * Shows that EventCenter keeps messages sent with the wait flag until a handler registers,
 * delivers them first and in order, and drops unflagged ones.
 */
using GameEvent;
using Xunit;

public class EventCenterTests
{
    [Fact]
    public void MustMessagesWaitForTheHandlerAndOthersAreDropped()
    {
        // Clears any earlier handler so the three sends below meet none.
        EventCenter.UnRegister(EventIdType.OnEndMsg, null);
        EventCenter.Send(EventIdType.OnEndMsg, "dropped");
        EventCenter.Send(EventIdType.OnEndMsg, "first", true);
        EventCenter.Send(EventIdType.OnEndMsg, "second", true);
        var got = new List<object>();
        EventCenter.Register(EventIdType.OnEndMsg, got.Add);
        EventCenter.Send(EventIdType.OnEndMsg, "live");
        Assert.Equal(new object[] { "first", "second", "live" }, got);
        EventCenter.UnRegister(EventIdType.OnEndMsg, null);
    }
}
