// Stand-in for the utilities library's serialization helpers (outside code): the binary form in
// which the central store keeps its entities.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Obrotro.PasswordManager.Admin.Utilities.Helpers
{
    /// <summary>
    /// Writes and reads serializable objects in binary form, and copies them deeply.
    /// </summary>
    public class SerializationHelper
    {
        private SerializationHelper()
        {
        }

        public static void WriteFile(string path, object graph)
        {
            string temporary = path + ".tmp";
            using (FileStream stream = new FileStream(temporary, FileMode.Create, FileAccess.Write))
            {
                new BinaryFormatter().Serialize(stream, graph);
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.Move(temporary, path);
        }

        public static object ReadFile(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>
        /// A copy that shares nothing with the original.
        /// </summary>
        public static T DeepCopy<T>(T graph)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, graph);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
