/*
 * Checks that MessageParser reads session validity, session ids, regions and stores or
 * associations out of replies wrapped in a sharpshooter and results envelope. Session replies that
 * carry nothing usable must throw, and empty lists come back as a single item that holds a
 * message.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class MessageParserTests
{
    /// <summary>
    /// Wraps the given results markup in the envelope that every reply in these tests shares.
    /// </summary>
    static string Reply(string results) { return "<sharpshooter><results>" + results + "</results></sharpshooter>"; }

    [Fact]
    public void Sessions()
    {
        Assert.True(MessageParser.ParseIsValidResponse(Reply("<session valid=\"true\"/>")));
        Assert.False(MessageParser.ParseIsValidResponse(Reply("<session valid=\"false\"/>")));
        Assert.Equal("abc", MessageParser.ParseSessionResponse(Reply("<session id=\"abc\"/>")));
        // Assert.Throws in xUnit needs exactly Exception, not a subclass, for both the empty reply
        // and the error reply.
        Assert.Throws<Exception>(() => MessageParser.ParseIsValidResponse(Reply("")));
        Assert.Throws<Exception>(() => MessageParser.ParseSessionResponse(Reply("<error/>")));
    }

    [Fact]
    public void ListsAndTheirEmptyReplies()
    {
        List<ListItem> regions = MessageParser.ParseRegionsList(Reply("<regions><region><id>4</id><province>Ontario</province></region></regions>"));
        Assert.Equal("Ontario", regions[0].itemName);
        Assert.Equal(4, regions[0].id);
        // An empty regions element yields one item whose name is a message, not an empty list, so
        // index 0 still exists.
        Assert.Equal("Region list is not available at this time.", MessageParser.ParseRegionsList(Reply("<regions/>"))[0].itemName);

        // The item and its name share the tag store, and the next line expects exactly one item
        // named Shop.
        List<ListItem> stores = MessageParser.ParseStoresOrAssociationsList(Reply("<stores><store><id>11</id><provinces_id>4</provinces_id><store>Shop</store></store></stores>"), "store");
        Assert.Equal(new[] { "Shop" }, stores.ConvertAll(s => s.itemName));
        Assert.Equal(4, stores[0].provinceId);
        // With nothing in the results, the message depends on the kind argument.
        Assert.Equal("Association list is not available at this time.", MessageParser.ParseStoresOrAssociationsList(Reply(""), "association")[0].itemName);
        Assert.Equal("No SOLVINO store available at this time.", MessageParser.ParseStoresOrAssociationsList(Reply(""), "store")[0].itemName);
    }
}
