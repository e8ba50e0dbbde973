/*
 * Declares file operations: folder setup, temp image deletion, PDF saving from base64, database
 * backup and restore, and asynchronous attribution saving.
 */
using System.Threading.Tasks;

namespace Time
{
    public interface IFileSystem
    {
		void CreateFolderStructure ();
		void DeleteTempImagesFromDisk (string imagePath);
		string GetBaseUrl ();
		string SavePdf (string base64, string fileName);
		string BackupDatabase (string originPath, string filename);
		bool RestoreDatabase (string originPath);
		Task SaveAttributionDetails ();
    }
}
