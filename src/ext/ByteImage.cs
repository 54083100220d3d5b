/*
 * Holds the raw bytes of an image, plus an optional companion data block, taken from a JarInflater
 * archive or passed in directly, and turns them into an Image on demand. Loading from the archive
 * resolves the file name from a possibly tab-separated entry, maps a gif name to png, and looks
 * for a same-named file ending in "opt". ToImage decodes the bytes, names the image and applies
 * the opt data when present. Dispose drops all three references.
 */
using System;
using UnityEngine;
using kairo.unity.util;
using kairo.unity.graph;
using kairo.unity.ui;
using Debug = UnityEngine.Debug;
using java;
using java.io;
using java.lang;
using java.util;
using ext.lib;
namespace ext
{
    namespace lib
    {
        public class ByteImage
        {
            public string imgName_;

            public byte[] imgDat_;

            /// <summary>
            /// Bytes of the matching "opt" file, or null when the archive has none.
            /// </summary>
            public byte[] imgOptDat_;

            public ByteImage()
            {
            }

            public static ByteImage Load(JarInflater jar, string path)
            {
                ByteImage byteImage = new ByteImage();
                string[] fields = StringUtil.Split(path, "\t");
                // For a tab-separated entry the second field is the path, so "logo\tui/logo.gif"
                // uses "ui/logo.gif".
                if (1 < fields.Length)
                {
                    path = fields[1];
                }
                byteImage.imgName_ = path.Trim();
                // Swaps the last three characters, so "ui/logo.gif" is read as "ui/logo.png".
                if (byteImage.imgName_.EndsWith("gif"))
                {
                    byteImage.imgName_ = byteImage.imgName_.Substring(0, byteImage.imgName_.Length - 3) + "png";
                }
                byteImage.imgDat_ = jar.GetData(byteImage.imgName_);
                // Drops the last three characters of the name, whatever they are, and adds "opt",
                // so "ui/logo.png" becomes "ui/logo.opt". That file is loaded only when GetSize
                // does not report -1.
                string optPath = byteImage.imgName_.Substring(0, byteImage.imgName_.Length - 3) + "opt";
                if (jar.GetSize(optPath) != -1L)
                {
                    byteImage.imgOptDat_ = jar.GetData(optPath);
                }
                return byteImage;
            }

            /// <summary>
            /// Wraps bytes already in memory under the given name without trimming it. No opt data
            /// is attached, and null bytes throw.
            /// </summary>
            public static ByteImage Load(byte[] dat, string path)
            {
                if (dat == null)
                {
                    throw new System.Exception();
                }
                return new ByteImage
                {
                    imgDat_ = dat,
                    imgName_ = path
                };
            }

            public Image ToImage()
            {
                Image image = Image.Load(imgDat_, unchecked((Image.Format)(-1)), unchecked((Image.Filter)(-1)));
                image.SetName(imgName_);
                if (imgOptDat_ != null)
                {
                    image.LoadOptimize(imgOptDat_, null);
                }
                return image;
            }

            public void Dispose()
            {
                // Clears all three fields, so a ToImage call after this passes null data to
                // Image.Load.
                imgName_ = null;
                imgDat_ = null;
                imgOptDat_ = null;
            }
        }
    }
}
