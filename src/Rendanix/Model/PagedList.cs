namespace Rendanix.Model;

/// <summary>
/// One page of items and the total count.
/// </summary>
public class PagedList<T>
{
    public int Page { get; set; }

    public int PageSize { get; set; }

    public int Total { get; set; }

    public IEnumerable<T> Items { get; set; }
}
