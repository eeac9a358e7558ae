/*
 * Paging figures set by its one constructor: nTotal and nTotalRecords are required counts, while
 * nPage and nPageSize may be null.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class MaeJsonPagination
    {
        public MaeJsonPagination(int nTotal, int nTotalRecords, int? nPage, int? nPageSize)
        {
            this.nTotal = nTotal;
            this.nTotalRecords = nTotalRecords;
            this.nPage = nPage;
            this.nPageSize = nPageSize;
        }

        public int nTotal { get; set; }
        public int nTotalRecords { get; set; }
        public int? nPage { get; set; }
        public int? nPageSize { get; set; }
    }
}
