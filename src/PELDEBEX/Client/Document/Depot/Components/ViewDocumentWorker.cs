/*
 * Declares ViewDocumentWorker, which currently has only an empty constructor.
 */
namespace PELDEBEX.Client.Document.Depot.Components
{
	internal class ViewDocumentWorker
	{
      public ViewDocumentWorker()
		{
		}
   };
}
