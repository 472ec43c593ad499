/*
 * Pins two framework rules: JsonData's Get readers convert where they can and otherwise give the
 * type default, TryGet readers give the caller's default even on a null JsonData, and the class
 * pool reuses a recycled JsonData emptied.
 */
using LitJson;
using Xunit;

/// <summary>Rules of the game's own framework (RaldeNix) that the network and screen code rests on.</summary>
public class FrameworkTests
{
    [Fact]
    public void JsonGetGivesTheTypeDefaultAndTryGetTheCallersOnMissingOrNullValues()
    {
        var d = JsonMapper.ToObject("{\"n\":\"12\",\"b\":1,\"z\":null,\"s\":7,\"l\":[\"x\",2]}");
        Assert.Null(d.GetString("none"));
        Assert.Equal(0, d.GetInt("z"));
        Assert.False(d.GetBool("none"));
        // A string value is no object, though GetInt below still parses the same "12".
        Assert.Null(d.GetObject("n"));
        Assert.Equal(12, d.GetInt("n"));
        Assert.True(d.GetBool("b"));
        Assert.Equal("7", d.GetString("s"));
        Assert.Equal(new[] { "x", "2" }, d.GetListString("l"));
        Assert.Equal(-1, d.TryGetInt("z", -1));
        Assert.Equal(5L, d.TryGetLong("none", 5));
        Assert.Equal("dflt", ((JsonData)null).TryGetString("Msg", "dflt"));   // a failed reply without Data
        Assert.Null(((JsonData)null).TryGetObject("Payload"));
        Assert.Null(d.TryGetObject("s"));
        Assert.True(d.TryGetBool("none", true));
    }

    [Fact]
    public void ARecycledJsonComesBackEmpty()
    {
        var pool = DHClassPoolManager.Instance;
        var a = pool.GetJson();
        a["event"] = "rs_rank";
        Assert.Equal("{\"event\":\"rs_rank\"}", a.ToJson());
        pool.RecycledJson(a);
        var b = pool.GetJson();
        // The same instance comes back, so the ToJson check below proves the old event key was
        // cleared.
        Assert.Same(a, b);
        b["ReqId"] = 1;
        Assert.Equal("{\"ReqId\":1}", b.ToJson());
        pool.RecycledJson(b);
    }
}
