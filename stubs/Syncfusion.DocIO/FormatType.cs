// Stands in for Syncfusion.DocIO.FormatType (package Syncfusion.Xamarin.DocIO): the two formats
// DocIOTools names. Both read and write the WordprocessingML package (.docx/.dotx); Word2013 saves
// it as a document, Automatic keeps the kind it was opened as.
namespace Syncfusion.DocIO
{
    public enum FormatType { Automatic, Word2013 }
}
