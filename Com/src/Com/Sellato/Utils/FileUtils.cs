/*
 * Static helpers over System.IO: writing and reading whole files as bytes or text, making temp
 * files with random unused names, and creating subdirectories with cleaned, unique names. Cleaning
 * keeps only letters, digits and underscores, and a numeric suffix makes a taken name unique. Each
 * method that opens a stream closes it in a finally block, so a failed write or read still
 * releases the file. CreateOrGetSafeSubdirectory combines the plain lookup with the cleaned,
 * unique creation.
 */
using System;
using System.IO;
using System.Text;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// File system utility methods.
	/// </summary>
	public class FileUtils
	{
		#region ToFileSystem

		/// <summary>
		/// Transfers the specified data to an instance within the file system at the specified path.
		///</summary>
		///<remarks>FileMode is defaulted to create (if the file already exists, it is deleted and a file is created).</remarks>
		///<param name="path">file system to write</param>
		///<param name="data">bytes to write</param>
		public static void ToFileSystem( string path, byte[] data )
		{
			// FileMode.Create replaces an existing file's contents.
			ToFileSystem( path, data, FileMode.Create );
		}

		/// <summary>
		/// Transfers the specified data to an instance within the file system at the specified path.
		///</summary>
		///<param name="path">file system to write</param>
		///<param name="data">bytes to write</param>
		///<param name="fileMode">
		///	<ul>
		///	<li>.Append - If the file exists, data is appended to end, otherwise a new file is created</li>
		///	<li>.Create - If the file exists, it is deleted and a new file is created</li>
		///	<li>.CreateNew - If the file exists, an IOException is thrown, othewise a new file is created.</li>
		///	<li>.Open - A file must exist, an exception is otherwise thrown.</li>
		///	<li>.OpenOrCreate - If file exists, opne it with the data, otherwise create a new file.</li>
		///	<li>.Truncate - If file exists, truncate it (set end of file to begining of doc, no data) so that it is a 0 byte file, otherwise an exception is thrown.</li>
		///	</ul></param>
		public static void ToFileSystem( string path, byte[] data, FileMode fileMode )
		{
			// The stream is opened before the try, so a constructor failure, such as a missing
			// folder or a mode that forbids the file's current state, throws without reaching
			// finally.
			FileStream fileStream = new FileStream( path, fileMode );

			try
			{
				fileStream.Write( data, 0, data.Length );

				fileStream.Flush();
			}
			catch( System.Exception e )
			{
				throw e;
			}
			finally
			{
				fileStream.Close();
			}
		}
		#endregion

		/// <summary>
		/// Retrieves the contents of the specified file as bytes.
		/// </summary>
		public static byte[] ReadBytes( FileInfo fi )
		{
			// The buffer is sized from the file's length at open time and filled by a single Read.
			FileStream fileStream = System.IO.File.OpenRead( fi.FullName );

			try
			{
				byte[] rawBytes = new byte[fileStream.Length];
				// all at once, could do in small chunks
				fileStream.Read( rawBytes, 0, (int) fileStream.Length );
			

				return rawBytes;
			}
			catch( System.Exception e )
			{
				throw e;
			}
			finally
			{
				fileStream.Close();
			}
		}
		
		#region GetAsString
		/// <summary>
		/// Caches a file's contents and retrieves them as a string.
		/// </summary>
		///<param name="filename">filename</param>
		///<returns>file contents</returns>
		public static string GetAsString( string filename )
		{
			string contents = null;
			// FileMode.Open requires the file to exist, so a missing file throws before the reader
			// is made.
			FileStream fs = new FileStream( filename, FileMode.Open );
			StreamReader	r = new StreamReader( fs );
			try
			{
				// ReadToEnd detects a byte order mark and otherwise decodes as UTF-8.
				contents = r.ReadToEnd();
			}
			finally
			{
				// Closing the reader also closes fs, so the second Close acts on an already closed
				// stream.
				r.Close();
				fs.Close();
			}

			return contents;
		}
		#endregion

		#region SaveAsFile - 2 overrides

		/// <summary>
		/// Saves a string as a file using the default encoding for the filesystem,
		/// using the overwrite flag to specify whether the file should be
		/// overwritten if it exists.
		///</summary>
		///<param name="filename">filename</param>
		///<param name="contents">file as string contents</param>
		///<param name="overwrite">
		///	<ul>
		///		<li>Overwrite the file if it exists</li>
		///		<li>Do NOT Overwrite the file if it exists (throw exception)</li>
		///	</ul>
		///</param>
		public static void SaveAsFile( string filename, string contents, bool overwrite )
		{
			FileStream fs = null;
			// With overwrite true the file is replaced. With false, CreateNew throws IOException
			// if the file exists, so nothing is written over it.
			if( overwrite )
			{
				fs = new FileStream(filename, FileMode.Create);
			}
			else
			{
				fs = new FileStream(filename, FileMode.CreateNew );
			}
											
			// A StreamWriter over a stream writes UTF-8 without a byte order mark.
			StreamWriter w = new StreamWriter(fs);

			try
			{
				w.Write( contents );
			}
			finally
			{
				w.Close();
				fs.Close();
			}
		}

		/// <summary>
		/// Saves a string as a file using the default encoding for the filesystem,
		/// with overwrite on.
		///</summary>
		///<param name="filename">filename</param>
		///<param name="contents">file as string contents</param>
		public static void SaveAsFile( string filename,string contents )
		{
			SaveAsFile( filename, contents, true);
		}
		#endregion
		
		#region CreateTempFile - 2 overrides

		/// <summary>
		/// Creates a file in the specified folder.
		/// </summary>
		/// <returns>FileStream to new temporary file with random name</returns>
		public static FileStream CreateTempFile( string parentFolder )
		{
			string folderName = parentFolder;

			// Adds a trailing separator if one is missing, so the random name lands inside the
			// folder. An empty folder name throws here because there is no last character.
			if( folderName[ folderName.Length-1 ] != Path.DirectorySeparatorChar ){
				folderName += Path.DirectorySeparatorChar;
			}

			string newTempFileName = folderName;

			// create a name.
			do
			{
				// Retries until the random 8-character name plus ".tmp" is not taken in the
				// folder.
				newTempFileName = folderName 
					+ StringUtils.RandomAlphaNumericString(8) + ".tmp";
			}
			while( File.Exists( newTempFileName ) );

			// The caller owns the returned open stream and must close it.
			return File.Create( newTempFileName );
		}

		/// <summary>
		/// Creates a file in the TEMP folder.
		/// </summary>
		/// <returns>FileStream to new temporary file with random name</returns>
		public static FileStream CreateTempFile( ){
			// When TEMP is unset, the null folder name makes the other overload throw on its
			// length check.
			return CreateTempFile( Environment.GetEnvironmentVariable("TEMP") );
		}
		#endregion
		
		#region CreateUniqueAndSafeDirectory - 2 overrides
		/// <summary>
		/// Creates a directory at the path if 
		/// the path does not exist under the directory root.
		/// Ensures that the name of the directory is not already taken.
		/// Used if referenced by multiple sources.
		/// </summary>
		/// <param name="rootDirName">FileSystemInfo that maps to directory path</param>
		/// <param name="subdirName">path of the directory to find, create, or get</param>
		/// <param name="subdirNameLength">verifies that the directory name is only allowable characters (alphanumeric, spaces, underscores), and meets a particular length criterion</param>
		/// <returns>Directory path</returns>
		public static DirectoryInfo CreateUniqueAndSafeDirectory( string rootDirName, string subdirName, int subdirNameLength )
		{
			return CreateUniqueAndSafeDirectory( new DirectoryInfo( rootDirName ), subdirName, subdirNameLength );
		}

		/// <summary>
		/// Creates a directory at the path if 
		/// the path does not exist under the directory root.
		/// Ensures that the name of the directory is not already taken.
		/// Used if referenced by multiple sources.
		/// </summary>
		/// <param name="rootDir">FileSystemInfo that maps to directory path</param>
		/// <param name="subdirName">path of the directory to find, create, or get</param>
		/// <param name="subdirNameLength">verifies that the directory name is only allowable characters (alphanumeric, spaces, underscores), and meets a particular length criterion</param>
		/// <returns>Directory path</returns>
		public static DirectoryInfo CreateUniqueAndSafeDirectory( DirectoryInfo rootDir, string subdirName, int subdirNameLength )
		{
			// A missing root gives null rather than an exception.
			if( !rootDir.Exists ){ return null; }

			// first sanitize the path
			StringBuilder safeSubdir = new StringBuilder( subdirName );
			// Walking from the end means Remove only shifts characters that have already been
			// checked.
			for( int i = safeSubdir.Length - 1; i >= 0; i-- )
			{
				if( safeSubdir[i] == '\\' ||
					safeSubdir[i] == '/' ||
					safeSubdir[i] == ':' ||
					safeSubdir[i] == '*' ||
					safeSubdir[i] == '?' ||
					safeSubdir[i] == '"' ||
					safeSubdir[i] == '<' ||
					safeSubdir[i] == '>' ||
					safeSubdir[i] == '|' ||
					safeSubdir[i] == ' ' )
				{
					// Separators, wildcards, quotes, colon, pipe and space become underscores, so
					// "a/b" becomes "a_b", one folder name rather than a nested path.
					safeSubdir[i] = '_';
				}
				else if( !(
							(safeSubdir[i] >= 'a' && safeSubdir[i] <= 'z') ||
							(safeSubdir[i] >= 'A' && safeSubdir[i] <= 'Z') ||
							(safeSubdir[i] >= '0' && safeSubdir[i] <= '9') ||
							(safeSubdir[i] == '_') 
							) )
				{
					// Every other character outside ASCII letters, digits and underscore is
					// dropped, e.g. '.', '-' or accented letters.
					safeSubdir.Remove( i, 1 );
				}
			}

			// second cut the path off at max
			string safeDataDirString = safeSubdir.ToString();

			string dirName = safeDataDirString;
			// With a length of 10, "My Report.v2" has become "My_Reportv2" by this point and is
			// cut to "My_Reportv".
			if( dirName.Length > subdirNameLength )
				dirName = dirName.Substring(0, subdirNameLength);

			// third make sure a directory doesn't conflict.
			int id = 1;
			// GetDirectories treats dirName as a pattern, and after cleaning it holds no wildcard
			// characters, so only that exact name matches.
			while( rootDir.GetDirectories(dirName) .Length > 0 )
			{
				// Suffixes start at 2, so the first copy of a taken name is name2.
				id++;
				dirName = safeDataDirString;
				// The base is cut each time from the full cleaned name so the suffix fits the
				// limit. Continuing the example, id 2 gives "My_Report2", id 3 gives "My_Report3",
				// and id 10 gives "My_Repor10".
				if( dirName.Length + id.ToString().Length > subdirNameLength )
				{
					dirName = dirName.Substring(0, subdirNameLength - id.ToString().Length );
				}
				dirName += id;
			}

			// forth create a new subdirectory
			return rootDir.CreateSubdirectory( dirName );
		}
		#endregion

		#region CreateOrGetSubdirectory DirectoryInfo
		/// <summary>
		/// Creates a directory at the path if 
		/// the path does not exist under the directory root.  Nested subfolders are wholly created.
		/// </summary>
		/// <param name="root">FileSystemInfo that maps to directory path</param>
		/// <param name="subdirname">path of the directory to find, create, or get</param>
		/// <returns>Directory path</returns>
		public static DirectoryInfo CreateOrGetSubdirectory( DirectoryInfo root, string subdirname )
		{
			// subdirname is used as a search pattern, so wildcards in it can match some other
			// folder, which is then returned.
			DirectoryInfo[] directories = root.GetDirectories( subdirname );
			if( directories.Length > 0 ){ return directories[0]; }

			// CreateSubdirectory also creates any missing folders along a nested subdirname.
			return root.CreateSubdirectory( subdirname );
		}

		/// <summary>
		/// Creates a directory at the path if 
		/// the path does not exist under the directory root.
		/// Ensures that the name of the directory is not already taken.
		/// Used if referenced by multiple sources.
		/// </summary>
		/// <param name="root">root directory</param>
		/// <param name="subdirname">subdir name</param>
		/// <param name="subdirNameLength">sub dir name length</param>
		/// <returns>Directory path</returns>
		public static DirectoryInfo CreateOrGetSafeSubdirectory( DirectoryInfo root, string subdirname, int subdirNameLength )
		{
			// The raw name is looked up first. When it is absent, the folder created may carry a
			// cleaned or numbered name, so a later call finds it again only if the created name
			// equals subdirname.
			DirectoryInfo[] directories = root.GetDirectories( subdirname );
			if( directories.Length > 0 ){ return directories[0]; }

			return CreateUniqueAndSafeDirectory( root, subdirname, subdirNameLength );
		}
		#endregion

		/// <summary>
		/// Retrieves the relative path of a file given its path, with respect to
		/// this root.
		/// </summary>
		/// <param name="root">root to which to find relative path</param>
		/// <param name="path">path whose relative form is to be found</param>
		/// <returns>relative path (i.e. relative to root path)</returns>
		public static string GetRelativePath( DirectoryInfo root, string path )
		{
			// Paths outside root are returned as given.
			if( !path.StartsWith( root.FullName ) )
				return path;

			// With root "/data" and path "/data/a/b.txt", startAt is 5, path[5] is the separator,
			// and the result is "a/b.txt". The path "/database/x" is returned as given, and a path
			// equal to root gives "".
			int startAt = root.FullName.Length;
			if( startAt < path.Length && path[ startAt ] == Path.DirectorySeparatorChar )
				startAt ++;
			// A sibling folder whose name only begins with the root's name is not under root.
			else if( startAt < path.Length && path[ startAt - 1 ] != Path.DirectorySeparatorChar )
				return path;

			return path.Substring( startAt );
		}
	}
}
