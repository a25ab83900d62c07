public class LimitedUseColorFactory : AbstractLimitedUseService<IColorFactory>, IColorFactory {

    /// <summary>
    /// A color factory provider that decides to use a specific color factory until the color factory reaches a usage limit.
    /// Once reached will move to the next color factory in the provider.
    /// 
    /// Last factory provided will be repeated from that point on. 
    /// </summary>
    public LimitedUseColorFactory()
    {
    }

    public new LimitedUseColorFactory Add(IColorFactory _service, int _limit)
    {
        base.Add(_service, _limit);
        return this;
    }

    public new LimitedUseColorFactory Add(IColorFactory _service)
    {
        base.Add(_service);
        return this;
    }
   
    public Block PaintBlock(Block _block)
    {
        return GetCurrentService().PaintBlock(_block);
    }
}
