/*
 * Declares the callbacks a document parser implements: a start call given a Cellar, then header
 * and item calls with record offsets, then a completion call.
 */
namespace MibeTo.Mobile.Framework
{
    public interface IDocumentParser
    {
        void OnParseBegin(Cellar cellar);
        bool ParseHeader(RecordHeader recordHeader, long offset);
        bool ParseItem(RecordHeader recordHeader, BytesManager bm, long offset);
        void OnParseComplete();
    }
}
