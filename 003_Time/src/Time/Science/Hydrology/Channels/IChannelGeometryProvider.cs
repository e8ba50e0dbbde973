namespace TIME.Science.Hydrology.Channels
{
    /// <summary>
    /// Something (e.g. a routing model) that holds the geometry of a channel.
    /// </summary>
    public interface IChannelGeometryProvider
    {
        ChannelGeometry channelGeometry { get; set; }
    }
}
