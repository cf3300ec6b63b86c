/*
 * Writes lines to small text files and reads them back, with each path built as the directory, a
 * slash and the file name. Text can be appended, the first line can be read back as a date or an
 * integer, and the file can be deleted. The load methods return the current local time or -1 when
 * the file can't be opened, is empty or doesn't parse.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Onfile  {
   int manual;

   public Onfile(){
   }

    /// <summary>
    /// A missing file is created and an existing one is appended to, so repeated calls add lines,
    /// but the loaders only read the first one.
    /// </summary>
    public void CreateFile(string path,string name ,string info){
     StreamWriter sw;
     FileInfo ti=new FileInfo(path+"/"+name);
     if(!ti.Exists){
			sw=ti.CreateText();
	  }else{
			sw=ti.AppendText();
	  }
      sw.WriteLine(info);
      sw.Close();
      sw.Dispose();
   }

   public DateTime LoadTime(string path, string name){
        StreamReader sr = null;
           try
           {
                sr = File.OpenText(path+"/"+name);
           }catch{
               return DateTime.Now.ToLocalTime();
           }
          string line;
      
          line = sr.ReadLine();
          sr.Close();
          sr.Dispose();
          if(line == null){
               return DateTime.Now.ToLocalTime();
          }
          try{
              // A failed parse returns the current time rather than throwing; on success the line
              // is parsed again below for the result.
              DateTime.Parse(line);
          }catch{
              return DateTime.Now.ToLocalTime();
          }
          return DateTime.Parse(line);
   }

    public int LoadManuml(string path, string name){
        StreamReader sr = null;
           try
           {
                sr = File.OpenText(path+"/"+name);
           }catch{
               return -1;
           }
          string line;

          line = sr.ReadLine();
          // A line not matching the numeric pattern, or not an int (a decimal, too large), gives -1.
          if(line != null && Regex.IsMatch(line, @"^[-]?\d+[.]?\d*$")){
              if(!int.TryParse(line, out manual)) manual = -1;
          }else{
              manual = -1;
          }
          sr.Close();
          sr.Dispose();
          if(line == null){
              return -1;
          }
          return manual;
   }

    public void DeleteFile(string path, string name){
       File.Delete(path + "//" + name);
   }
}
