using System;
using System.Collections.Generic;

namespace Infra.Interfaces
{
    /// <summary>
    /// Access to one local document database: named collections of documents.
    /// </summary>
    public interface IDocumentDataBaseAPI
    {
        List<T> LoadDocuments<T>(string collectionName);
        bool InsertDocument<T>(string collectionName, T document);
        void InsertMany<T>(string collectionName, List<T> documents, bool bulk);
        void UpsertDocument<T>(string collectionName, T document);
        void DeleteRecord<T>(string collectionName, Guid id);
        void DeleteCollection(string collectionName);
    }
}
