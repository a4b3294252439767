// Stand-in for the document server's object model: records and item kinds.
using System;

namespace PELDEBEX.ServerCluster.Object
{
    using PELDEBEX.ServerCluster.Common;

    public class Entity : EntityBase
    {
    }

    public enum EntityType
    {
        Item, Custom, Org, Person, Contact, Company, Project, Opportunity, Personnel, Folder, Sales, Document, Fax, Link,
        Recording, Technology, Software, Product, Enterprise, Client, Department, Engineering
    }

    public enum ItemType
    {
        Document, DocumentFile, Link, Attachment, Calendar, Case, DocumentRevision, Email, Employee, MultimediaNote, Phase,
        Recording, Scan, User
    }
}
