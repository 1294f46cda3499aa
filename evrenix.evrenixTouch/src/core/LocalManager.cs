/*
 * Saves objects to files and loads them back, storing them in binary serialized form encrypted
 * with DES through Encode and Decode. On load, a path containing ".sec" is read whole, decrypted
 * and deserialized; any other existing path is deserialized as plain data, then an encrypted
 * ".sec" copy is written and the ".dat" file is deleted. On save, objectsFoFile copies the current
 * file to a ".bkp" file, writes the new content, and puts the copy back if writing throws. Both
 * methods hold a per-file lock taken from a static dictionary that every instance shares.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Android.Util;
using evrenix.mobility.Touch.Services;


namespace core
{
    public class LocalManager : AbstractFileOfflineDataManager
    {
        /// <summary>
        /// Maps each file name string to its lock object. Because it is static, all LocalManager
        /// instances share these locks, but two spellings of the same path get two different locks.
        /// </summary>
        static ConcurrentDictionary<string, object> concurrentDictionary = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Returns a new T when the file is absent, so callers get a default object instead of an
        /// error. Any read, decrypt or deserialize failure is logged and rethrown. The new T() call
        /// requires T to have a parameterless constructor.
        /// </summary>
        protected override T getObjectsFromFiles<T>(string filename)
        {
            // Gets or creates the lock object for this exact file name before the existence check,
            // so the same object is reused on every later call for that name.
            object verrou_diError = !concurrentDictionary.ContainsKey(filename) ? (concurrentDictionary[filename] = new object()) : concurrentDictionary[filename];

            if (File.Exists(filename))
            {
                try
                {
                    lock (verrou_diError)
                    {
                        // This is a substring test, so any path with ".sec" anywhere in it takes
                        // the encrypted branch.
                        if (filename.Contains(".sec"))
                        {
                            using (Stream configStreamCrypte = File.OpenRead(filename))
                            {
                                var object_bf = new BinaryFormatter();
                                var binaryReader = new BinaryReader(configStreamCrypte);
                                // The whole file is read into memory, and the cast to int limits
                                // this to lengths that fit in an int.
                                var bytes2Decoding = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length); //On prend les bytes de nos flux de binaire pour les décrypter en suite

                                // Decryption must finish before deserializing. Data that is
                                // truncated or was written with another key makes Decode throw,
                                // and the outer catch rethrows that error.
                                using (Stream ms_final = new MemoryStream(Decode(bytes2Decoding)))
                                {
                                    return (T)object_bf.Deserialize(ms_final);
                                }
                            }
                        }
                        else
                        {
                            // The plain object is read first, so it is still returned if the
                            // conversion to ".sec" below fails.
                            T objectBefore;
                            using (Stream configStream = File.OpenRead(filename))
                            {
                                var objectBinaryformatter = new BinaryFormatter();
                                objectBefore = (T)objectBinaryformatter.Deserialize(configStream);
                            }

                            try
                            {
                                // Converts plain data to encrypted data: the same bytes are
                                // encrypted and written next to the original under the ".sec"
                                // name, for example "config.dat" becomes "config.sec". A failure
                                // here is only logged.
                                var encodedBytes = Encode(File.ReadAllBytes(filename));
                                filename = filename.Replace(".dat", ".sec");
                                File.WriteAllBytes(filename, encodedBytes);
                                // Changes the name back to ".dat" so the delete removes the plain
                                // file and not the encrypted copy just written.
                                filename = filename.Replace(".sec", ".dat");
                                File.Delete(filename);
                            }
                            catch (Exception e)
                            {
                                Android.Util.Log.Error(AppManagerAccess.Manager.Name, "Suppression de l'ancien fichier .dat " + filename);
                                Android.Util.Log.Verbose(AppManagerAccess.Manager.Name, e.Message);
                            }

                            return objectBefore;
                        }
                    }
                }
                catch (Exception exception)
                {
                    Android.Util.Log.Error(AppManagerAccess.Manager.Name, "Lecture du fichier " + filename);
                    Android.Util.Log.Verbose(AppManagerAccess.Manager.Name, exception.Message);
                    // A bare throw keeps the original stack trace, and the caller gets the error
                    // instead of a default object.
                    throw;
                }
            }
            return new T();
        }

        /// <summary>
        /// Saves under the per-file lock in three steps: copy the current file to fileName + ".bkp"
        /// (for example "a.sec.bkp") and delete it, write the new content, then delete the backup.
        /// If writing throws, the backup is copied back and the error is rethrown.
        /// </summary>
        protected override void objectsFoFile(object models, string fileName)
        {
            object verrou_diError = !concurrentDictionary.ContainsKey(fileName) ? (concurrentDictionary[fileName] = new object()) : concurrentDictionary[fileName];
            lock (verrou_diError)
            {
                string fileNameBackup = fileName + ".bkp";

                if (File.Exists(fileName))
                {
                    // Removes a backup left from an earlier save that failed part way, so the copy
                    // below starts clean. If this delete fails, WriteAllBytes still overwrites the
                    // file.
                    if (File.Exists(fileNameBackup))
                    {
                        try
                        {
                            File.Delete(fileNameBackup);
                        }
                        catch (Exception e)
                        {
                            Android.Util.Log.Error(AppManagerAccess.Manager.Name, "Suppression initiale du fichier " + fileNameBackup);
                            Android.Util.Log.Verbose(AppManagerAccess.Manager.Name, e.Message);
                        }
                    }
                    try
                    {
                        // Copies and then deletes instead of moving. A failure here is only
                        // logged, and the save goes on.
                        var file = File.ReadAllBytes(fileName);
                        File.WriteAllBytes(fileNameBackup, file);
                        File.Delete(fileName);
                    }
                    catch (Exception e)
                    {
                        Android.Util.Log.Error(AppManagerAccess.Manager.Name, "Déplacement du fichier " + fileNameBackup);
                        Android.Util.Log.Verbose(AppManagerAccess.Manager.Name, e.Message);
                    }
                }
                try
                {
                    if (fileName.Contains(".sec"))
                    {
                        // Serializes into memory first, so only encrypted bytes are ever written
                        // to the file.
                        var objectBinaryFormatter = new BinaryFormatter();
                        using (var memoryStream = new MemoryStream())
                        {
                            objectBinaryFormatter.Serialize(memoryStream, models);
                            var encodedBytes = Encode(memoryStream.ToArray());
                            File.WriteAllBytes(fileName, encodedBytes);
                        }
                    }
                    else
                    {
                        // Writes the plain file first and then converts it the same way as on
                        // load, so after a save to "x.dat" the data is in "x.sec" and "x.dat" is
                        // deleted.
                        using (FileStream configStream = File.Create(fileName))
                        {
                            var binaryFormatter = new BinaryFormatter();
                            binaryFormatter.Serialize(configStream, models);
                        }
                        try
                        {
                            var encodedBytes = Encode(File.ReadAllBytes(fileName));
                            fileName = fileName.Replace(".dat", ".sec");
                            File.WriteAllBytes(fileName, encodedBytes);
                            fileName = fileName.Replace(".sec", ".dat");
                            File.Delete(fileName);
                        }
                        catch (Exception e)
                        {
                            Android.Util.Log.Error(AppManagerAccess.Manager.Name, "Suppression de l'ancien fichier .dat " + fileName);
                            Android.Util.Log.Verbose(AppManagerAccess.Manager.Name, e.Message);
                        }
                    }

                    // The backup is deleted only after the new content has been written without an
                    // exception.
                    try
                    {
                        File.Delete(fileNameBackup);
                    }
                    catch (Exception e)
                    {
                        Android.Util.Log.Error(AppManagerAccess.Manager.Name, "Suppression du fichier de backup " + fileNameBackup);
                        Android.Util.Log.Verbose(AppManagerAccess.Manager.Name, e.Message);
                    }
                }
                catch (Exception e)
                {
                    Android.Util.Log.Error(AppManagerAccess.Manager.Name, "Sauvegarde du fichier " + fileName);
                    Android.Util.Log.Verbose(AppManagerAccess.Manager.Name, e.Message);

                    //on remet le fichier sauvegardé avant la mise en BDD si le programme a planté dans un bloc catch			
                    if (File.Exists(fileNameBackup))
                    {
                        // Deletes any partly written file and copies the backup back. If this also
                        // fails, it is logged, and the backup file is left in place.
                        try
                        {
                            if (File.Exists(fileName))
                            {
                                File.Delete(fileName);
                            }

                            var file = File.ReadAllBytes(fileNameBackup);
                            File.WriteAllBytes(fileName, file);
                            File.Delete(fileNameBackup);
                        }
                        catch (Exception ex)
                        {
                            Android.Util.Log.Error(AppManagerAccess.Manager.Name, "Restauration du fichier " + fileName);
                            Android.Util.Log.Verbose(AppManagerAccess.Manager.Name, ex.Message);
                        }
                    }
                    // Rethrows the original save error after the restore attempt, so the caller
                    // still sees that the save failed.
                    throw e;
                }
            }
        }

        #region Cryptage

        /// <summary>
        /// Encrypts with DES using the provider defaults, CBC mode and PKCS7 padding, with the key
        /// and IV fixed inside the method. The output is padded up to a multiple of 8 bytes, always
        /// adding at least one byte: 20 bytes become 24, and 16 become 24. Decode must use the same
        /// key and IV to read the data back.
        /// </summary>
        private byte[] Encode(byte[] inputByteArray)
        {
            var desKey = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };  // Bytes qui définissent la clé d'encodage et de décodage. C'est un tableau de 8 octets.
            var desIV = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };   // Bytes qui définissent le vecteur d'initialisation de la clé d'encodage et de décodage. C'est un tableau de 8 octets.

            using (var memoryStream = new MemoryStream())
            {
                var cryptoProvider = new DESCryptoServiceProvider();
                using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(desKey, desIV), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
                    // Writes the final padded block. ToArray is called after the CryptoStream has
                    // closed the MemoryStream, which MemoryStream allows.
                    cryptoStream.FlushFinalBlock();
                }
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Reverses Encode using the same key and IV and strips the PKCS7 padding. It throws
        /// CryptographicException when the input length is not a multiple of 8 or the padding is
        /// invalid.
        /// </summary>
        private byte[] Decode(byte[] inputByteArray)
        {
            var desKey = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };  // Bytes qui définissent la clé d'encodage et de décodage. C'est un tableau de 8 octets.
            var desIV = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };   // Bytes qui définissent le vecteur d'initialisation de la clé d'encodage et de décodage. C'est un tableau de 8 octets.

            using (var memoryStream = new System.IO.MemoryStream())
            {
                var cryptoProvider = new DESCryptoServiceProvider();
                using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(desKey, desIV), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
                    cryptoStream.FlushFinalBlock();
                }
                return memoryStream.ToArray();
            }
        }
        #endregion
    }
}
