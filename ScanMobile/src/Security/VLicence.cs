/*
 * Loads an RSA public key embedded as a resource, checks the signature of licence XML against it,
 * and builds a machine identifier. The static constructor imports the key once, before first use.
 * LoadFromDisk reads the text and LoadFromXml parses it; the node overload then extracts the name
 * and device id, rebuilds the signed bytes with GetSignableBuffer, and verifies the SHA1
 * signature. GetDeviceID gets a hardware ID buffer through KernelIoControl, folds it into a Guid,
 * and prints its four 32-bit parts in a 32-character alphabet joined by hyphens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Xml;

namespace ScanMobile.Security {

    /// <summary>
    /// Vérifie la validité d'une licence
    /// </summary>
    public class VLicence
    {
        //valeurs de locfunc.h
        static int METHOD_BUFFERED = 0;
        static int FILE_ANY_ACCESS = 0;
        static int FILE_DEVICE_HAL = 0x00000101; 
        /// <summary>
        /// Evaluates to (0x101 &lt;&lt; 16) | (21 &lt;&lt; 2) = 0x01010000 | 0x54 = 0x01010054; the
        /// two zero terms add nothing.
        /// </summary>
        internal static int IOCTL_HAL_GET_DEVICEID = ((FILE_DEVICE_HAL) << 16) | (FILE_ANY_ACCESS << 14) | (21 << 2) | (METHOD_BUFFERED);
        [DllImport("coredll.dll", SetLastError=true)]
        internal static extern bool KernelIoControl(int dwIoControlCode, byte[] inBuf, int inBufSize, byte[] outBuf, int outBufSize, ref int bytesReturned);

        /// <summary>
        /// Clé publique de controle des licences
        /// </summary>
        public static RSACryptoServiceProvider PublicKey = null;

        /// <summary>
        /// Import de la clé à partir d'un XML
        /// </summary>
        /// <param name="rsaKeyValue"></param>
        /// <returns></returns>
        public static RSACryptoServiceProvider KeyXmlString(string rsaKeyValue)
        {
            // Reads RSAKeyValue-style XML and base64-decodes each recognized element into the
            // matching RSAParameters field. Fields whose element is absent stay null, so XML with
            // only Modulus and Exponent gives a public-only key that can verify but not sign.
            StringReader reader = new StringReader(rsaKeyValue);
            XmlTextReader xmlReader = new XmlTextReader(reader);
            xmlReader.WhitespaceHandling = WhitespaceHandling.None;
            RSAParameters parameters = new RSAParameters();

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Element names that match no case label are skipped, and text outside
                    // elements is ignored.
                    switch (string.IsInterned(xmlReader.LocalName))
                    {
                        case "Modulus":
                            parameters.Modulus = Convert.FromBase64String(xmlReader.ReadString());
                            break;
                        case "Exponent":
                            parameters.Exponent = Convert.FromBase64String(xmlReader.ReadString());
                            break;
                        case "P":
                            parameters.P = Convert.FromBase64String(xmlReader.ReadString());
                            break;
                        case "Q":
                            parameters.Q = Convert.FromBase64String(xmlReader.ReadString());
                            break;
                        case "DP":
                            parameters.DP = Convert.FromBase64String(xmlReader.ReadString());
                            break;
                        case "DQ":
                            parameters.DQ = Convert.FromBase64String(xmlReader.ReadString());
                            break;
                        case "InverseQ":
                            parameters.InverseQ = Convert.FromBase64String(xmlReader.ReadString());
                            break;
                        case "D":
                            parameters.D = Convert.FromBase64String(xmlReader.ReadString());
                            break;
                    }
                }
            }
            RSACryptoServiceProvider pObjRSA = new RSACryptoServiceProvider();
            pObjRSA.ImportParameters(parameters);
            return pObjRSA;
        }

        /// <summary>
        /// Obtenir l'identifiant de la machine
        /// </summary>
        /// <returns></returns>
        public static Guid GetDeviceGuid()
        {
 
            // The raw buffer holds 32-bit offset and size pairs at bytes 4 and 8 for one ID block
            // and at bytes 12 and 16 for the other. The Guid takes the last 10 bytes of the first
            // block and the last 6 of the second, 16 bytes in all.
            byte[] deviceID = GetRawDeviceID();

            int dwPresetIDOffset = BitConverter.ToInt32(deviceID, 4);
            int dwPresetIDSize = BitConverter.ToInt32(deviceID, 8);

            int dwPlatformIDOffset = BitConverter.ToInt32(deviceID, 12);
            int dwPlatformIDSize = BitConverter.ToInt32(deviceID, 16);

            byte[] buffer = new byte[16];
            
            // Offsets count from the start of the buffer. A block shorter than the bytes taken
            // from it gives a negative source offset, and BlockCopy throws.
            Buffer.BlockCopy(deviceID, dwPresetIDOffset + dwPresetIDSize - 10, buffer, 0, 10); 
            Buffer.BlockCopy(deviceID, dwPlatformIDOffset + dwPlatformIDSize - 6, buffer, 10, 6);

            return new Guid(buffer);

        }


        private static byte[] GetRawDeviceID()
        {
            int nReadBytes=0;
            int nBuffSize = 256;
            byte[] Buff = new byte[nBuffSize];

            bool done = false;
            // On input, the first four bytes of the output buffer carry its size; the first try
            // uses 256 bytes.
            BitConverter.GetBytes(nBuffSize).CopyTo(Buff, 0);
            while (!done)
            {
                // Loops until the call succeeds. Only a too-small buffer leads to a retry; every
                // other error throws.
                if (!KernelIoControl(IOCTL_HAL_GET_DEVICEID, null, 0, Buff, nBuffSize, ref nReadBytes))
                {
                    int err = Marshal.GetLastWin32Error();
                    switch (err)
                    {
                        case 50:
                            // Error 50 is reported as unsupported, with the code kept in the inner
                            // exception.
                            throw new NotSupportedException("IOCTL_HAL_GET_DEVICEID is not supported on this device", new Exception(err.ToString()));

                        case 122:  // The data area passed to a system call is too small.

                            // The needed size is read back from the first four bytes of the
                            // too-small buffer. A buffer of that size is then allocated, stamped
                            // with its size, and the call retried.
                            nBuffSize = BitConverter.ToInt32(Buff, 0);
                            Buff = new byte[nBuffSize];
                            BitConverter.GetBytes(nBuffSize).CopyTo(Buff, 0);
                            continue;

                        default:
                           
                                throw new Exception("Unexpected error: " + err);
                    }
                }
                else
                {
                    done = true;
                }
            }
            return Buff;
        }

        /// <summary>
        /// Filled from the licence XML; both are covered by the signature.
        /// </summary>
        public string LicenceName = "";
        public string LicenceIDDev = "";

        /// <summary>
        /// Obtenir une valeur utilisable comme un des champs de l'id
        /// </summary>
        /// <param name="NbBase10"></param>
        /// <returns></returns>
        public static string ConvertToBaseZALVAREN(int NbBase10)
        {
            string PID = "";
            int TmpNB = NbBase10;
            while (TmpNB > 0)
            {
                PID = BaseZALVAREN[TmpNB % BaseZALVAREN.Length]  + PID;
                TmpNB = TmpNB / BaseZALVAREN.Length;
            }

            return PID;
        }

        /// <summary>
        /// Obtenir l'identifiant de la machine au format vendeur
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceID()
        {
            string PID = "";
            // Splits the Guid bytes into four 32-bit ints at offsets 0, 4, 8 and 12, in machine
            // byte order. A value that is zero or negative converts to an empty string and is left
            // out, so an ID can have fewer than four parts.
            Guid guid = GetDeviceGuid();
            // xxx xxxx xxxx xxxx
            // 23456789ABCDEFGHJKLMNPQRSTUVWXYZ
            string tmpPID = ConvertToBaseZALVAREN(BitConverter.ToInt32(guid.ToByteArray(), 0));
            if (tmpPID != "")
                PID+="-" + tmpPID;
            tmpPID = ConvertToBaseZALVAREN(BitConverter.ToInt32(guid.ToByteArray(), 4));
            if (tmpPID != "")
                PID+="-" + tmpPID;
            tmpPID = ConvertToBaseZALVAREN(BitConverter.ToInt32(guid.ToByteArray(), 8));
            if (tmpPID != "")
                PID+="-" + tmpPID;
            tmpPID = ConvertToBaseZALVAREN(BitConverter.ToInt32(guid.ToByteArray(), 12));
            if (tmpPID != "")
                PID+="-" + tmpPID;
            // Drops the leading hyphen. If all four values are zero or negative, PID is empty and
            // Substring(1) throws.
            return PID.Substring(1);
        }

        /// <summary>
        /// liste reduite pour eviter les pb de conversion
        /// </summary>
        static char[] BaseZALVAREN = { '2', '3', '4', '5', '6', '7', '8', '9',
                            'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H',
                            'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R',
                            'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };


        /// <summary>
        /// Runs once, before first use of VLicence. If it throws, the CriticalException surfaces
        /// wrapped in a TypeInitializationException, and the type stays unusable in that
        /// application domain.
        /// </summary>
        static VLicence()
        {
            Stream pObjStream = null;
            try
            {
                // GetManifestResourceStream returns null when no resource has that name. The
                // Length access then throws, and that is reported as a CriticalException.
                pObjStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ScanMobile.Keys.PublicKey.xml");
                byte[] XMLbuffer = new byte[pObjStream.Length];
                pObjStream.Read(XMLbuffer, 0, (int)pObjStream.Length);
                PublicKey = KeyXmlString(UTF8Encoding.UTF8.GetString(XMLbuffer, 0, XMLbuffer.Length));
            }
            catch (Exception ex)
            {
                PublicKey = null;
                throw new CriticalException(String.Format("Impossible de charger la clé publique de l'organisme ( {0} ) !", ex.Message));
            }
            finally
            {
                if (pObjStream != null) pObjStream.Close();
            }
        }

        /// <summary>
        /// Construire le contenu à signer
        /// </summary>
        /// <param name="licence"></param>
        /// <returns></returns>
        public static byte[] GetSignableBuffer(VLicence licence)
        {
            // The signed content is the name and device id, each followed by ';', encoded as
            // UTF-8. For example, name "ABC" and id "K7-2M" give "ABC;K7-2M;". The issuer must
            // sign exactly these bytes.
            string PContent = "";
            PContent += licence.LicenceName + ";";
            PContent += licence.LicenceIDDev + ";";
            return UTF8Encoding.UTF8.GetBytes(PContent);
        }

        /// <summary>
        /// Charger licence depuis fichier
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public static VLicence LoadFromDisk(string Filename)
        {
            string XMLLicence = "";
            StreamReader sr = null;
            try
            {
                // A missing file throws here, and the reader is closed in the finally either way.
                sr = System.IO.File.OpenText(Filename);
                XMLLicence = sr.ReadToEnd();
            }
            finally
            {
                if (sr != null) sr.Close();
            }

            // An empty file is rejected before any XML parsing.
            if (XMLLicence == "")
                throw new Exception("Fichier de licence vide!");

            return VLicence.LoadFromXml(XMLLicence);

        }

        /// <summary>
        /// Charger la licence depuis le fichier
        /// </summary>
        /// <param name="XmlString"></param>
        /// <returns></returns>
        public static VLicence LoadFromXml(string XmlString)
        {
            XmlDocument xdoc = new XmlDocument();
            // With a null resolver, external DTDs and entities are not fetched while loading.
            xdoc.XmlResolver = null;
            xdoc.LoadXml(XmlString);

            // The root element must be the first node. A leading XML declaration or comment would
            // be ChildNodes[0] and fail the name check.
            return VLicence.LoadFromXml(xdoc.ChildNodes[0]);
        }

        /// <summary>
        /// Vérification et chargement d'une licence
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static VLicence LoadFromXml(XmlNode node)
        {
            VLicence result = new VLicence();
            // The root name is compared case-sensitively, while child names are trimmed and
            // compared case-insensitively.
            if (node.LocalName == "vmlicence")
            {
                byte[] Hash = null;
                // Only the first "hash" attribute is used; invalid base64 throws a
                // FormatException.
                foreach (XmlAttribute att in node.Attributes)
                {
                    if (att.LocalName == "hash")
                    {
                        Hash = Convert.FromBase64String(att.InnerText);
                        break;
                    }
                }

                if (Hash == null)
                    throw new Exception("Hash licence illisible!");

                // A later duplicate child overwrites an earlier one. A missing child leaves its
                // field empty, and the empty value is what gets verified.
                foreach (XmlNode champ in node.ChildNodes)
                {
                    switch (champ.LocalName.Trim().ToLower())
                    {
                        case "name":
                            result.LicenceName = champ.InnerText;
                            break;
                        case "iddev":
                            result.LicenceIDDev = champ.InnerText;
                            break;
                    }

                }

                // The SHA1 hash of the rebuilt buffer is checked against the signature with the
                // public key. Any change to the name or device id text makes the check fail.
                if (!PublicKey.VerifyData(GetSignableBuffer(result), new SHA1CryptoServiceProvider(), Hash))
                    throw new Exception("Hash licence incorrect!");
                
            }
            else
                throw new Exception("Mauvais format de licence!");

            // Returned only once the signature has been verified; the device id is not compared
            // with this machine here.
            return result;
        }
    }

    /// <summary>
    /// Exception type for failure to load the public key; it adds nothing beyond a message
    /// constructor.
    /// </summary>
    public class CriticalException : System.Exception
    {

        public CriticalException(string ExStr)
            : base(ExStr)
        {

        }
    }

}
