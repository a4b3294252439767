/*
 * Holds a file's original name and its new name, together with the AssociateItem they belong to.
 */
namespace PELDEBEX.Client.Document.Depot
{
   public class AutoNamingInfo {
      private string _originalFilename;
      private string _newFilename;
      /// <summary>
      /// Plain get/set properties with no checks, so any value, including null, is kept as given.
      /// </summary>
      private AssociateItem _associatedItem;

      public string OriginalFilename {
         get => this._originalFilename;
         set => this._originalFilename = value;
      }

      public string NewFilename {
         get => this._newFilename;
         set => this._newFilename = value;
      }

      public AssociateItem AssociatedItem {
         get => this._associatedItem;
         set => this._associatedItem = value;
      }
   }
}
