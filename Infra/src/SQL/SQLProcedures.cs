/*
 * Static methods that take an IDataBaseAPI, tests and a mail string; BuildNewTest returns 0 and
 * UpdateTest returns false for any arguments.
 */
using System;
using System.Data.SqlClient;
using Infra;
using Infra.Interfaces;
using Infra.Testing;
using Infra.RobotObjects;
using System.Security.Cryptography;
using Infra.DatabaseObjects;
using Infra.Testing.TestResult;

namespace Infra.SQL
{
  public static class SQLProcedures
  {


    #region Test

    public static int BuildNewTest(IDataBaseAPI dataBaseAPI, Test test, String mail)
    {
      return 0;
    }

    public static bool UpdateTest(IDataBaseAPI dataBaseAPI, Test originalTest, Test updatedTest, string mail, string comments)
    {
      return false;
    }

  }
  #endregion

}
