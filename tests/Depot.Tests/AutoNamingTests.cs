/*
 * Checks that the auto-naming generator builds each new file name from a pattern of numbered
 * fields, filled from the file, from the contact's own fields and from the given document type,
 * with the file's extension kept at the end.
 */
using System.IO;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace Depot.Tests
{
    public class AutoNamingTests
    {
        [Fact]
        public void NamesFilesFromTheirOwnAndTheRecordsFields()
        {
            // The server is made the static provider before the record and its City field are
            // added, so code that reaches the server through ServerProvider sees them.
            var server = new DocumentServer();
            ServerProvider.Server = server;
            Entity contact = server.AddRecord(EntityType.Contact, "Ann Smith");
            server.SetField(contact, "City", DataType.Text, "Oslo");
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            AssociateItem[] items = new[] { "offer.pdf", "letter.docx" }.Select(name =>
            {
                string path = Path.Combine(folder, name);
                File.WriteAllText(path, name);
                return new AssociateItem(name, path, 0, System.Guid.Empty, contact, null);
            }).ToArray();

            // Traced for offer.pdf: OriFilename gives offer (no extension), #Name the contact's
            // name, #City gives Oslo, DocumentType gives Invoice, the unknown field is left in,
            // then .pdf is added back.
            var generator = new AutoNamingGenerator("$$1:$OriFilename$$-$$2:#Name$$-$$3:#City$$-$$4:$DocumentType$$-$$5:$Unknown$$",
                contact, items, "Invoice", new ContactAutoNamingProvider());

            // The unknown field stays, less the ":" that a file name cannot hold.
            Assert.Equal(new[] { "offer-Ann Smith-Oslo-Invoice-$$5$Unknown$$.pdf", "letter-Ann Smith-Oslo-Invoice-$$5$Unknown$$.docx" },
                generator.GenerateItems().Select(info => info.NewFilename));
        }
    }
}
